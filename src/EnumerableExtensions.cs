using System.Collections.Generic;
using System.Linq;

public static class EnumerableExtensions
{
    /// <summary>
    /// Every combination of k elements, each keeping the source order, e.g. {a,b,c} with k = 2
    /// gives {a,b}, {a,c}, {b,c}.
    /// </summary>
    public static IEnumerable<IEnumerable<T>> GetKCombs<T>(this IEnumerable<T> source, int k)
    {
        var items = source.ToList();
        return Combinations(0, k);

        IEnumerable<IEnumerable<T>> Combinations(int start, int count)
        {
            if (count == 0)
            {
                yield return new T[0];
                yield break;
            }
            for (int i = start; i <= items.Count - count; i++)
            {
                foreach (var rest in Combinations(i + 1, count - 1))
                {
                    yield return new[] { items[i] }.Concat(rest).ToArray();
                }
            }
        }
    }
}
