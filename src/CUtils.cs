/*
 * Helpers used across the game. The vector and colour helpers change one field of their struct
 * argument, which is a copy, so the caller's value stays as it was and only the returned value
 * carries the change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CUtils
{
    public static Vector3 WithX(Vector3 vector, float x)
    {
        vector.x = x;
        return vector;
    }

    public static Vector3 WithY(Vector3 vector, float y)
    {
        vector.y = y;
        return vector;
    }

    // A copy of the prefab, named name + index, as the last child of parent.
    public static T InstantiateIndexedChild<T>(Transform parent, GameObject prefab, int index, string name)
    {
        GameObject child = (GameObject)UnityEngine.Object.Instantiate(prefab);
        child.name = name + index;
        child.transform.parent = parent;
        return child.GetComponent<T>();
    }

    public static bool IsNullOrEmpty<T>(this List<T> list)
    {
        return list == null || list.Count == 0;
    }

    /// <summary>
    /// Array.Copy throws when index + length runs past the end of data; a length of 0 gives an
    /// empty array.
    /// </summary>
    public static T[] SubArray<T>(this T[] data, int index, int length)
    {
        T[] result = new T[length];
        Array.Copy(data, index, result, 0, length);
        return result;
    }

    public static Color WithAlpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }
}
