/// <summary>
/// Something whose disabled state is flipped by a single toggle call.
/// </summary>
public interface IQuickDisableTarget {
	void ToggleDisabled();
}
