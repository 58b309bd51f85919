/*
 * An expedition outcome with a title and description, applied to a target, with completion
 * reported through the callback.
 */
using System;

public interface IExpeditionResult {
	string Title { get; }
	string Description { get; }

	void Apply(ExpeditionTarget target, Action OnDone);
}
