using static System.FormattableString;

/// <summary>
/// The frame rate measured at one moment.
/// </summary>
public class FrameRateLogEntry : LogEntry
{
    private readonly float framesPerSecond;

    public FrameRateLogEntry(float framesPerSecond)
    {
        this.framesPerSecond = framesPerSecond;
    }

    public override string ToString() => Invariant($"FrameRate fps={framesPerSecond:F1}");
}
