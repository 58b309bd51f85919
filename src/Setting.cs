/*
 * Typed settings that convert to and from the text stored by GameSettings. The base class holds
 * the value, raises OnChanged on every Set, and registers itself with GameSettings in its
 * constructor, so a loaded value is applied during construction. Subclasses only supply parsing
 * and formatting.
 */
using System;
using System.Globalization;

public class BoolSetting : Setting<bool>
{
    public BoolSetting(string key, bool value, Action<bool> OnChanged = null) : base(key, value, OnChanged) { }

    public override bool FromString(string s)
    {
        // Accepts "True" or "false" in any case; ToString writes "True" or "False".
        return bool.Parse(s);
    }

    public override string ToString(bool value)
    {
        return value.ToString();
    }
}

public class FloatSetting : Setting<float>
{
    public FloatSetting(string key, float defaultValue, Action<float> OnChanged = null) : base(key, defaultValue, OnChanged) { }

    public override float FromString(string s)
    {
        // Parse and ToString use the invariant culture, so a file saved under one locale loads
        // the same under another.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public override string ToString(float value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }
}
public class IntSetting : Setting<int>
{
    public IntSetting(string key, int defaultValue, Action<int> OnChanged = null) : base(key, defaultValue, OnChanged) { }

    public override int FromString(string s)
    {
        return int.Parse(s);
    }

    public override string ToString(int value)
    {
        return value.ToString();
    }
}

public class StringSetting : Setting<string>
{
    public StringSetting(string key, string defaultValue, Action<string> OnChanged = null) : base(key, defaultValue, OnChanged) { }

    public override string FromString(string s)
    {
        return s;
    }

    public override string ToString(string value)
    {
        return value;
    }
}

public abstract class Setting<T>
{
    public string Key { get; }

    private T m_Value;

    /// <summary>
    /// Assigning Value goes through Set, so it raises OnChanged.
    /// </summary>
    public T Value { get => Get(); set => Set(value); }

    public event Action<T> OnChanged;
    public Setting(string key, T defaultValue, Action<T> OnChanged)
    {
        this.Key = key;
        m_Value = defaultValue;
        // The callback is subscribed before Register, so a stored value found there reaches it.
        // Register runs inside the base constructor, before any derived constructor body.
        this.OnChanged += OnChanged;
        GameSettings.Register(this);
    }

    public T Get()
    {
        return m_Value;
    }

    public void Set(T value)
    {
        // Raises the event even when the value is unchanged.
        m_Value = value;
        OnChanged?.Invoke(value);
    }

    public abstract T FromString(string s);

    public abstract string ToString(T value);
}
