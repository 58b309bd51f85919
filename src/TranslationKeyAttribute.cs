/*
 * Data-free marker attribute placed on string fields that hold translation keys.
 */
using UnityEngine;

public class TranslationKeyAttribute : PropertyAttribute
{
    public TranslationKeyAttribute()
    {
    }
}
