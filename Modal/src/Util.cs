/*
 * Random picks for opaque colors and for sequence, list or array elements, a per-element action
 * runner, and an enum flag test, all using Unity's shared random state. The sequence and list
 * overloads copy to an array and pass it to the params picker.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class Util
{
    public static Color Random(this Color c)
    {
        // Alpha is fully opaque; the int Range excludes 255, so each channel is 0 to 254.
        return new Color32
        {
            a = 255,
            b = (byte)UnityEngine.Random.Range(0, 255),
            g = (byte)UnityEngine.Random.Range(0, 255),
            r = (byte)UnityEngine.Random.Range(0, 255),
        };
    }

    /// <summary>
    /// Each read builds a new random color.
    /// </summary>
    public static Color RandomColor { get => default(Color).Random(); }

    public static T Random<T>(this IEnumerable<T> list)
        => Random(list.ToArray());

    public static T Random<T>(this List<T> list)
        => Random(list.ToArray());

    public static T Random<T>(params T[] array)
    {
        int length = array.Length;

        // Empty input yields default(T) instead of throwing.
        if (length <= 0)
            return default(T);

        // The int Range excludes its upper bound, so the index runs from 0 to length minus 1.
        return array[UnityEngine.Random.Range(0, length)];
    }

    public static void Each<T>(this IEnumerable<T> source, System.Action<T> action)
    {
        foreach (var item in source)
            action(item);
    }

    /// <summary>
    /// True when every bit of flag is set in value.
    /// </summary>
    public static bool Has<T>(this T value, T flag) where T : System.Enum
        => value.HasFlag(flag);
}
