/// <summary>
/// One line of the <see cref="AutarkisLogger"/> log.
/// </summary>
public abstract class LogEntry
{
    /// <summary>
    /// The entry as written to the log: its name, then its values, numbers in invariant culture.
    /// </summary>
    public abstract override string ToString();
}
