/*
 * Holds an integer kept inside an inclusive Min to Max range. The constructor and the Current
 * setter clamp the value, while the + and - operators change the same instance in place and return
 * it.
 */
using UnityEngine;

public class CappedInt
{
    private int m_current = 0;
    private int m_min = 0;
    private int m_max = 0;

    public CappedInt(int current, int min, int max)
    {
        // The bounds are sorted first, so arguments (5, 10, 0) still give Min 0, Max 10 and
        // Current 5.
        m_max = Mathf.Max(max, min);
        m_min = Mathf.Min(max, min);
        m_current = Mathf.Clamp(current, m_min, m_max);
    }

    public int Current { get => m_current; set => m_current = Mathf.Clamp(value, Min, Max); }
    public int Min { get => m_min; set => m_min = Mathf.Min(m_max, value); }
    public int Max { get => m_max; set => m_max = Mathf.Max(m_min, value); }
    public int RemainingCapacity => Max - Current;

    public static CappedInt operator +(CappedInt cappedInt, int amount)
    {
        cappedInt.Current += amount;
        return cappedInt;
    }

    public static CappedInt operator -(CappedInt cappedInt, int amount)
    {
        cappedInt.Current -= amount;
        return cappedInt;
    }
}
