/*
 * Extension helpers that return a new Vector3 or Color with one part replaced or added. The
 * receiver is left untouched, since both are structs.
 */
using UnityEngine;

namespace Daltara.Utils
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Only x and y are added; z is kept as it was.
        /// </summary>
        public static Vector3 addVector2(this Vector3 vector, Vector2 add)
        {
            return new Vector3(vector.x + add.x, vector.y + add.y, vector.z);
        }

        public static Vector3 withZ(this Vector3 vector, float z)
        {
            return new Vector3(vector.x, vector.y, z);
        }

        public static Color SetA(this Color color, float a)
        {
            return new Color(color.r, color.g, color.b, a);
        }
    }
}
