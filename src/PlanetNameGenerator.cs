/*
 * Turns a seed into a planet name: one syllable from each PlanetSyllables set in order, a space,
 * then zero to three suffix characters. The same seed gives the same name.
 */
using System;

public static class PlanetNameGenerator
{
    private const string suffix_chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ123456789012345678901234567890";
    public static string ResolveName(int seed)
    {
        var rnd = new Random(seed);
        string result = "";
        foreach (var syllableSet in PlanetSyllables.syllables)
        {
            var syllable = syllableSet[rnd.Next(0, syllableSet.Length)];
            result += syllable;
        }

        int suffixSeed = rnd.Next();
            int suffixLength = rnd.Next(0, 4);
            string suffix = ResolveSuffix(suffixSeed, suffixLength);    
            result = result + " " + suffix;

        return result;
    }

    private static string ResolveSuffix(int seed, int length)
    {
        var rnd = new Random(seed);
        string result = "";
        for (int i = 0; i < length; i++)
        {
            // Each digit appears three times in suffix_chars and each letter once, so a digit is
            // three times as likely as a given letter.
            result += suffix_chars[rnd.Next(0, suffix_chars.Length)];
        }

        return result;
    }
}
