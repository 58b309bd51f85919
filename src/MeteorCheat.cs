/// <summary>
/// Triggers the meteor disaster of the active sector, enabling and activating it first if it is
/// disabled.
/// </summary>
public class MeteorCheat : ICheatCommand
{
    public string[] Aliases => new[] { "meteor" };

    public string Usage => "meteor <intensity (mandatory on first call on this sector)>";

    public string Apply(string[] args)
    {
        if (args.Length > 1)
        {
	        return this.ErrorString("invalid amount of arguments!");
        }

        // Only the active sector is searched; other sectors on the planet are not considered.
        var meteorDisaster = Planet.Current.ActiveSector.GetComponentInChildren<MeteorDesaster>();

        if (meteorDisaster != null)
        {
            if (!meteorDisaster.enabled)
            {
                if(args.Length != 1)
                {
                    return this.ErrorString("Intensity param missing!");
                }
                meteorDisaster.enabled = true;
                // The intensity is parsed only when the disaster is first enabled; later calls
                // may leave it out and ignore any value given.
                meteorDisaster.activate(uint.Parse(args[0]));
            }

            meteorDisaster.execute();

            return "Done";
        }

        return "Meteor desaster not existing on this planet!";
    }
}
