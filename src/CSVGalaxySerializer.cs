/*
 * Converts a Galaxy to and from UTF-8 text with one "key:value" pair per line, and back. Serialize
 * flattens scalars, sets and the nested excursion lists into keys held by a private
 * SerializationInfo dictionary, then joins them into text. Deserialize splits that text back into
 * the same dictionary and reads each key by name. The keys written and the keys read must match
 * exactly, and a "version" key gates loading. Keys that are absent read as zero, false or null
 * rather than failing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

/// <summary>
/// Serializes a galaxy to and from a line based key/value text format.
/// </summary>
public class CSVGalaxySerializer : IGalaxySerializer
{
    /// <summary>
    /// Deserialize the provided bytes representing a galaxy.
    /// </summary>
    /// <param name="bytes">UTF-8 encoded key/value lines</param>
    /// <returns>deserialized representation of a galaxy, or null if the version does not match</returns>
    public Galaxy Deserialize(byte[] bytes)
    {
        // The text must be readable by the parsing constructor: every line needs a ':' and no key
        // may repeat, or it throws.
        SerializationInfo info = new SerializationInfo(Encoding.UTF8.GetString(bytes));
        // A missing "version" key reads as 0 and so matches the current version; any other number
        // yields null instead of a galaxy.
        if(info.GetInt("version") != version)
        {
            return null;
        }
        Galaxy saveContainer = new Galaxy
        {
            SeenIntro = info.GetBoolean("SeenIntro"),
            Seed = info.GetInt("Seed"),
            SettlerContingent = info.GetInt("SettlerContingent"),
            UnlockedUpgrades = new HashSet<string>(info.GetStringArray("UnlockedUpgrades") ?? new string[0]),
            UnlockedPlanets = new HashSet<int>(info.GetIntArray("UnlockedPlanets") ?? new int[0]),
            Difficulty = (Difficulty)info.GetInt("Difficulty"),
            DifficultySet = info.GetBoolean("DifficultySet"),
        };
        // Each resource name written at Serialize's CollectedResources step has its own count
        // under "CollectedResources_<name>"; Enum.Parse needs the exact member name that
        // Resource.ToString wrote.
        foreach(var resource in info.GetStringArray("CollectedResources"))
        {
            saveContainer.CollectedResources[System.Enum.Parse<Resource>(resource)] = info.GetInt("CollectedResources_" + resource);
        }
        foreach (var exploredIndex in info.GetIntArray("ExploredPlanets")??new int[0])
        {
            // A missing count reads as 0, which leaves an empty list for that planet.
            int count = info.GetInt($"ExploredPlanets[{exploredIndex}].Count");
            // Dictionary.Add throws if an index repeats; indices written by Serialize are
            // dictionary keys, so they are distinct.
            saveContainer.ExploredPlanets.Add(exploredIndex, new List<PlanetExcursion>());
            for(int i = 0; i < count; ++i)
            {
                PlanetExcursion planetExcursion = new PlanetExcursion
                {
                    TargetPlanetIndex = info.GetInt($"ExploredPlanets[{exploredIndex}][{i}].TargetPlanetIndex"),
                    SettlerBudget = info.GetInt($"ExploredPlanets[{exploredIndex}][{i}].SettlerBudget"),
                    ReturnedSettlers = info.GetInt($"ExploredPlanets[{exploredIndex}][{i}].ReturnedSettlers"),
                    CollectedResources = info.GetInt($"ExploredPlanets[{exploredIndex}][{i}].CollectedResources"),
                    ExtractionSuccessful = info.GetBoolean($"ExploredPlanets[{exploredIndex}][{i}].ExtractionSuccessful"),
                    PieceCollected = info.GetBoolean($"ExploredPlanets[{exploredIndex}][{i}].PieceCollected"),
                    RunID = info.GetInt($"ExploredPlanets[{exploredIndex}][{i}].RunID"),
                    Duration = info.GetFloat($"ExploredPlanets[{exploredIndex}][{i}].Duration"),
                };
                saveContainer.ExploredPlanets[exploredIndex].Add(planetExcursion);
            }
        }

        return saveContainer;
    }

    /// <summary>
    /// Serializes the galaxy to allow for serialization as a full state save format.
    /// </summary>
    /// <returns>UTF-8 encoded key/value lines</returns>
    public byte[] Serialize(Galaxy galaxy)
    {
        SerializationInfo info = new SerializationInfo();
        // Serialize builds keys with nameof, so renaming a Galaxy or PlanetExcursion property
        // changes the key and Deserialize's literal key strings would no longer find it.
        info.SetInt("version", version);
        info.SetBoolean("SeenIntro", galaxy.SeenIntro);
        info.SetInt("Seed", galaxy.Seed);
        info.SetInt("SettlerContingent", galaxy.SettlerContingent);
        info.SetStringArray("UnlockedUpgrades", galaxy.UnlockedUpgrades.ToArray());
        info.SetIntArray("UnlockedPlanets", galaxy.UnlockedPlanets.ToArray());
        info.SetInt("Difficulty", (int)galaxy.Difficulty);
        info.SetBoolean("DifficultySet", galaxy.DifficultySet);
        // The array stores only the resource names; the counts follow as separate keys, for
        // example "CollectedResources_X:12".
        info.SetStringArray("CollectedResources", galaxy.CollectedResources.Keys.Select(key => key.ToString()).ToArray());
        foreach(var resource in galaxy.CollectedResources)
        {
            info.SetInt($"{nameof(galaxy.CollectedResources)}_{resource.Key}", resource.Value);
        }
        // Example: excursions for planets 3 and 7 give "ExploredPlanets.Length:2",
        // "ExploredPlanets[0]:3", "ExploredPlanets[1]:7", then "ExploredPlanets[3].Count" and
        // "ExploredPlanets[3][0].RunID" and so on.
        info.SetIntArray("ExploredPlanets", galaxy.ExploredPlanets.Keys.ToArray());
        foreach (var exploredPlanets in galaxy.ExploredPlanets)
        {
            int key = exploredPlanets.Key;
            info.SetInt($"{nameof(galaxy.ExploredPlanets)}[{key}].Count", exploredPlanets.Value.Count);
            for (int i = 0; i < exploredPlanets.Value.Count; ++i)
            {
                PlanetExcursion value = exploredPlanets.Value[i];

                info.SetInt($"{nameof(galaxy.ExploredPlanets)}[{key}][{i}].{nameof(value.TargetPlanetIndex)}", value.TargetPlanetIndex);
                info.SetInt($"{nameof(galaxy.ExploredPlanets)}[{key}][{i}].{nameof(value.SettlerBudget)}", value.SettlerBudget);
                info.SetInt($"{nameof(galaxy.ExploredPlanets)}[{key}][{i}].{nameof(value.ReturnedSettlers)}", value.ReturnedSettlers);
                info.SetInt($"{nameof(galaxy.ExploredPlanets)}[{key}][{i}].{nameof(value.CollectedResources)}", value.CollectedResources);
                info.SetBoolean($"{nameof(galaxy.ExploredPlanets)}[{key}][{i}].{nameof(value.ExtractionSuccessful)}", value.ExtractionSuccessful);
                info.SetBoolean($"{nameof(galaxy.ExploredPlanets)}[{key}][{i}].{nameof(value.PieceCollected)}", value.PieceCollected);
                info.SetInt($"{nameof(galaxy.ExploredPlanets)}[{key}][{i}].{nameof(value.RunID)}", value.RunID);
                info.SetFloat($"{nameof(galaxy.ExploredPlanets)}[{key}][{i}].{nameof(value.Duration)}", value.Duration);
            }
        }

        return Encoding.UTF8.GetBytes(info.ToString());
    }

    /// <summary>
    /// Lines are split at the first ':' only, so values may hold ':', but keys must not, and no key
    /// or value may hold '\n'.
    /// </summary>
    private const char separator = ':';
    /// <summary>
    /// Deserialize rejects text whose "version" differs from this.
    /// </summary>
    private const int version = 0;

    private class SerializationInfo
    {
        /// <summary>
        /// Add throws on a duplicate key, so each key can be set only once per instance, both when
        /// writing and when parsing.
        /// </summary>
        Dictionary<string, string> nameValuePairs = new Dictionary<string, string>();

        public SerializationInfo() { }

        public SerializationInfo(string content)
        {
            foreach (var line in content.Split('\n'))
            {
                // Split with a count of 2 keeps everything after the first ':' as the value. A
                // line with no ':' leaves a single element, and reading element 1 then throws.
                var splitString = line.Split(separator, 2);
                nameValuePairs.Add(splitString[0], splitString[1]);
            }
        }

        public static SerializationInfo FromString(string content) => new SerializationInfo(content);

        public void SetString(string key, string value) => nameValuePairs.Add(key, value.ToString());
        public void SetInt(string key, int value) => SetString(key, value.ToString());
        /// <summary>
        /// The invariant culture writes and reads a '.' decimal point, for example 1.5 rather than
        /// "1,5", so a file written under one locale parses under another.
        /// </summary>
        public void SetFloat(string key, float value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        /// <summary>
        /// bool.ToString gives "True" or "False", which bool.Parse accepts when reading.
        /// </summary>
        public void SetBoolean(string key, bool value) => SetString(key, value.ToString());
        public void SetStringArray(string key, string[] array)
        {
            // Layout for an array: "key.Length" holds the count, then "key[0]", "key[1]" and so on
            // hold the items.
            nameValuePairs.Add(key + ".Length", array.Length.ToString());
            for (int i = 0; i < array.Length; ++i)
            {
                nameValuePairs.Add($"{key}[{i}]", array[i]);
            }
        }
        public void SetIntArray(string key, int[] array) => SetStringArray(key, array.Select(item => item.ToString()).ToArray());
        public void SetFloatArray(string key, float[] array) => SetStringArray(key, array.Select(item => item.ToString(CultureInfo.InvariantCulture)).ToArray());
        public void SetBoolArray(string key, bool[] array) => SetStringArray(key, array.Select(item => item.ToString()).ToArray());

        /// <summary>
        /// A missing key yields null; the typed getters below turn that into 0, 0f or false.
        /// </summary>
        public string GetString(string key) => nameValuePairs.ContainsKey(key) ? nameValuePairs[key] : null;
        public int GetInt(string key) => int.Parse(GetString(key) ?? "0");
        public float GetFloat(string key) => float.Parse(GetString(key) ?? "0", CultureInfo.InvariantCulture);
        public bool GetBoolean(string key) => bool.Parse(GetString(key) ?? "false");
        public string[] GetStringArray(string key)
        {
            // Returns null when the length entry or any item is missing, so callers supply their
            // own empty fallback.
            if (!nameValuePairs.TryGetValue(key + ".Length", out var lenAsString))
            {
                return null;
            }
            var length = int.Parse(lenAsString);
            var arr = new string[length];
            for (int i = 0; i < length; ++i)
            {
                if (!nameValuePairs.TryGetValue($"{key}[{i}]", out var value))
                {
                    return null;
                }
                arr[i] = value;
            }
            return arr;
        }
        /// <summary>
        /// Items are parsed strictly: text that is not a number throws FormatException.
        /// </summary>
        public int[] GetIntArray(string key) => GetStringArray(key)?.Select(item => int.Parse(item ?? "")).ToArray();
        public float[] GetFloatArray(string key) => GetStringArray(key)?.Select(item => float.Parse(item ?? "", CultureInfo.InvariantCulture)).ToArray();
        public bool[] GetBoolArray(string key) => GetStringArray(key)?.Select(item => bool.Parse(item ?? "")).ToArray();

        /// <summary>
        /// Lookups are by key, so the order in which the dictionary enumerates pairs does not
        /// matter when reading. The lines are joined with '\n' and have no trailing newline.
        /// </summary>
        public override string ToString() => string.Join('\n', from pair in nameValuePairs select $"{pair.Key}{separator}{pair.Value}");
    }
}
