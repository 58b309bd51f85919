/// <summary>
/// Adds a one-way latch: derived triggers call toggle to set it and test Triggered to stop firing.
/// </summary>
public abstract class SingleTimeTrigger : AbstractTrigger
{
    private bool triggered;
    public bool Triggered => triggered;

    public SingleTimeTrigger()
    {
        triggered = false;
    }

    protected void toggle()
    {
        triggered = true;
    }
}
