/*
 * Exports game tuning values to a semicolon-separated file in Unity's persistent data folder and
 * reads them back. Config<T> is a separate per-type key/value store. ExternalGlobalValueReader
 * uses reflection to find the public static fields on GlobalValues. CSVFromGlobalValues writes the
 * base values of the ModifyableFloat and ModifyableInt fields, CreateGlobalValuesFile saves that
 * text, and ReadExternalFile parses the file and sets base values back onto matching fields.
 * ResetValues calls ResetBaseValue on each field's value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Config<T> 
{
    /// <summary>
    /// The dictionary is shared by all instances with the same T, so Config&lt;int&gt; and
    /// Config&lt;float&gt; keep separate dictionaries and never see each other's keys.
    /// </summary>
    private static Dictionary<string,T> values = new Dictionary<string, T>();

    /// <summary>
    /// A missing key logs an error and returns the supplied default instead of throwing.
    /// </summary>
    public static T GetOrDefault(string key, T @default = default)
    {
        if(values.ContainsKey(key))
            return values[key];
        
        Debug.LogError("ConfigurableVariable of type " + typeof(T).Name + " with key '" + key + "' has not been added to the dictionary yet");
        return @default;
    }
    public static void Set(string key, T value) => values[key] = value;

    public Config(string key) => this.Key = key;

    public string Key { get; set; }

    public T Value
    {
        get => GetOrDefault(Key);
        set => Set(Key, value);
    }

    public static implicit operator T(Config<T> config) => config.Value;
}


public static class ExternalGlobalValueReader
{
    private static readonly Type GlobalValuesType = typeof(GlobalValues);

    public static string ExternalGlobalValuesFile => Path.Combine(Application.persistentDataPath, "AutarkisGlobalValues.csv");

    public static void CreateGlobalValuesFile()
    {
        Debug.Log("Path to global values file is " + ExternalGlobalValuesFile);
        if (File.Exists(ExternalGlobalValuesFile))
        {
            // An existing file is renamed with a local month-day-year-hour-minute-second suffix
            // before a fresh one is written, so earlier edits are kept.
            string backupFile = ExternalGlobalValuesFile + ".backup." + DateTime.Now.ToString("MMddyyyyHHmmss");
            File.Move(ExternalGlobalValuesFile, backupFile);
            Debug.Log("Copied global values file to " + backupFile);
        }
        File.WriteAllText(ExternalGlobalValuesFile, CSVFromGlobalValues());
    }

    public static string CSVFromGlobalValues()
    {   
        // Each row has the form 'name;value;'. A field whose value is neither ModifyableFloat nor
        // ModifyableInt produces no row.
        FieldInfo[] fieldInfoList = GlobalValuesType.GetFields(BindingFlags.Public | BindingFlags.Static);
        StringBuilder csvBuilder = new StringBuilder();
        foreach(var fieldInfo in fieldInfoList)
        {
            var modifyableVariable = fieldInfo.GetValue(null);
            var asFloat = modifyableVariable as ModifyableFloat;
            var asInt = modifyableVariable as ModifyableInt;
            if(asFloat != null)
                csvBuilder.AppendLine(FormattableString.Invariant($"{fieldInfo.Name};{asFloat.BaseValue:0.############};"));
            if(asInt != null)
                csvBuilder.AppendLine($"{fieldInfo.Name};{asInt.BaseValue:0};");
        }
        return csvBuilder.ToString();
    }

    public static void ResetValues()
    {
        FieldInfo[] fieldInfoList = GlobalValuesType.GetFields(BindingFlags.Public | BindingFlags.Static);
        foreach(var fieldInfo in fieldInfoList)
        {
            var modifyableVariable = fieldInfo.GetValue(null);
            // The method is looked up by name on the runtime type of each field's value, so every
            // public static field on GlobalValues needs a ResetBaseValue that takes no arguments.
            modifyableVariable.GetType().GetMethod(nameof(ModifyableFloat.ResetBaseValue)).Invoke(modifyableVariable, null);
        }

    }
    
    public static void ReadExternalFile()
    {
        if(!File.Exists(ExternalGlobalValuesFile))
            return;

        string csvContent = File.ReadAllText(ExternalGlobalValuesFile);
        // Replacing '\r' with '\n' turns Windows line endings into extra empty rows. Those rows
        // have no ';', so the length check below skips them.
        string[] csvRows = csvContent.Replace("\r", "\n").Split("\n");
        Dictionary<string, int> intValues = new Dictionary<string, int>();
        Dictionary<string, float> floatValues = new Dictionary<string, float>();
        foreach(string rawValueLine in csvRows)
        {
            string valueLine = rawValueLine?.TrimStart();
            if (valueLine == null)
                break; // full csv was read
    
            if(valueLine.StartsWith('#'))
                continue;

            string[] keyAndValue = valueLine.Split(";");
            if(keyAndValue.Length < 2)
                continue;

            // A row with a value but a blank key aborts the whole read. No row is applied in that
            // case, because values are only set after this loop ends.
            if(keyAndValue[0] == null || keyAndValue[0].Trim().Length == 0)
                throw new Exception("Failed to read file");
            string key = keyAndValue[0];
            string value = keyAndValue[1];

            // Integers are tried first, so "3" is treated as an int even for a float field; it is
            // then applied through the float setter.
            if (int.TryParse(value, out int intValue))
                intValues[key] = intValue;
            else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float floatValue))
                floatValues[key] = floatValue;
            else
                Debug.LogWarning($"Failed to parse value for key {key}");
        }

        var setIntMethod = typeof(ModifyableInt).GetMethod(nameof(ModifyableInt.SetBaseValue));
        var setFloatMethod = typeof(ModifyableFloat).GetMethod(nameof(ModifyableFloat.SetBaseValue));

        // Each repeated key keeps its last row within its own dictionary. If a key appears once
        // with an int value and once with a float value, both are kept, and the int wins because
        // it is applied last.
        foreach (var (fieldName, value) in floatValues)
        {
            var fieldInfo = GlobalValuesType.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if(fieldInfo == null)
            {
                Debug.LogWarning($"No such GlobalVariable:'{fieldName}'");
                continue;
            }
            setFloatMethod.Invoke(fieldInfo.GetValue(null), new object[]{value});
        }

        foreach (var (fieldName, value) in intValues)
        {
            var fieldInfo = GlobalValuesType.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if(fieldInfo == null)
            {
                Debug.LogWarning($"No such GlobalVariable:'{fieldName}'");
                continue;
            }
            // setIntMethod belongs to ModifyableInt, so a float field that received an integer
            // value is set through its own SetBaseValue instead.
            if (fieldInfo.GetValue(null) is ModifyableFloat floatField)
                floatField.SetBaseValue(value);
            else
                setIntMethod.Invoke(fieldInfo.GetValue(null), new object[]{value});
        }
    }
}
