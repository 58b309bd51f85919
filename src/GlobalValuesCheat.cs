/*
 * Console command "globalvalues" that passes exactly one keyword, matched without regard to case,
 * to ExternalGlobalValueReader. write creates the values file, read loads it, showpath returns its
 * path and reset restores the defaults. Any other keyword or number of arguments returns an error
 * with the usage text.
 */
using System;

public class GlobalValuesCheat : ICheatCommand
{
    public string[] Aliases => new[]{ "globalvalues" };

    public string Usage => "globalvalues [write|read|showpath|reset]";

    public string Apply(string[] args)
    {
        if(args.Length != 1)
        {
	        return this.ErrorString("invalid amount of arguments!");
        }

        if(args[0].ToLower() == "write")
        {
	        ExternalGlobalValueReader.CreateGlobalValuesFile();
	        
	        return "writing global values...";
        }

        if(args[0].ToLower() == "read")
        {
	        ExternalGlobalValueReader.ReadExternalFile();
	        
	        return "reading global values...";
        }
        
        if(args[0].ToLower() == "showpath")
        {
	        // Returns the path itself instead of a status message.
	        return ExternalGlobalValueReader.ExternalGlobalValuesFile;
        }
        
        if(args[0].ToLower() == "reset")
        {
	        ExternalGlobalValueReader.ResetValues();
	        
	        return "resetting global values to default...";
        }
        
        return this.ErrorString("invalid argument!");
    }
}
