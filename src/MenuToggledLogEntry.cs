/// <summary>
/// A menu was opened or closed.
/// </summary>
public class MenuToggledLogEntry : LogEntry
{
    private readonly bool opened;
    private readonly string menu;

    public MenuToggledLogEntry(bool opened, string menu)
    {
        this.opened = opened;
        this.menu = menu;
    }

    public override string ToString() => $"MenuToggled menu={menu} open={opened}";
}
