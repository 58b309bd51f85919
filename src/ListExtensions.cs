using System.Collections.Generic;

public static class ListExtensions
{
    /// <summary>
    /// A random element, drawn with UnityEngine.Random.
    /// </summary>
    public static T SelectRandom<T>(this IList<T> list) => list[UnityEngine.Random.Range(0, list.Count)];

    /// <summary>
    /// Shuffles the list in place (Fisher-Yates), drawing with UnityEngine.Random.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            (list[i], list[j]) = (list[j], list[i]);
        }
    }
}
