/// <summary>
/// Slots in a building's ContextIcons array. MainBuilding's array holds the rocket icons; the
/// portal's holds the send icons at the raw slots 0, 1, 4 and 5 and these two in between.
/// </summary>
public enum ContextOptionCallbacks
{
    Rocket = 0,
    RocketBuild = 1,
    RocketStop = 2,

    MaterialAutoSend = 2,
    RocketPart = 3
}
