using UnityEngine;

/// <summary>
/// Asset-based event: raising it hands the value and its sender to every registered callback, in
/// the order they registered.
/// </summary>
public abstract class GameEvent<T> : ScriptableObject
{
    /// <summary>
    /// What one raise delivers.
    /// </summary>
    public struct GameEventPayload
    {
        public T Value;
        public Object Sender;

        public GameEventPayload(T value, Object sender)
        {
            Value = value;
            Sender = sender;
        }
    }

    private readonly SingleArgumentCallback<GameEventPayload> callbacks = new SingleArgumentCallback<GameEventPayload>();

    public void raise(T value, Object sender)
    {
        callbacks.notify(new GameEventPayload(value, sender));
    }

    public void register(SingleArgumentCallback<GameEventPayload>.Callback callback)
    {
        callbacks.registerCallback(callback);
    }

    public void unregister(SingleArgumentCallback<GameEventPayload>.Callback callback)
    {
        callbacks.unregisterCallback(callback);
    }
}
