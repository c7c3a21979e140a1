// Stand-in for UnityQuery: extension helpers for colours, vectors and game objects.
using System.Collections.Generic;
using UnityEngine;

namespace UnityQuery
{
    public static class Colors
    {
        public static Color WithAlpha(this Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }

    public static class Vectors
    {
        public static Vector3 WithZ(this Vector3 v, float z)
        {
            v.z = z;
            return v;
        }
    }

    public static class GameObjects
    {
        public static IEnumerable<GameObject> GetChildren(this GameObject gameObject)
        {
            var t = gameObject.transform;
            for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i).gameObject;
        }
    }
}
