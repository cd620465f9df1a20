// Stands in for Unity's UnityEngine.dll so that the Sensor library builds and runs outside Unity.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static float Angle(Vector3 from, Vector3 to)
        {
            double lengths = Math.Sqrt((double)Dot(from, from) * Dot(to, to));
            // Only exactly zero returns 0 here; Unity also returns 0 below a tiny epsilon.
            if (lengths == 0)
            {
                return 0;
            }
            double cos = Math.Max(-1.0, Math.Min(1.0, Dot(from, to) / lengths));
            return (float)(Math.Acos(cos) * 180 / Math.PI);
        }
    }
}
