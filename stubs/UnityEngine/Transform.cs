// Stands in for Unity's UnityEngine.dll so that the Sensor library builds and runs outside Unity.
namespace UnityEngine
{
    public class Transform
    {
        public Quaternion rotation { get; set; } = new Quaternion(0, 0, 0, 1);

        public Vector3 up
        {
            get { return Rotate(new Vector3(0, 1, 0)); }
        }

        public Vector3 forward
        {
            get { return Rotate(new Vector3(0, 0, 1)); }
        }

        // v' = q * v * q^-1 for the unit quaternion q, written as v + w t + (q.xyz x t) with t = 2 (q.xyz x v)
        private Vector3 Rotate(Vector3 v)
        {
            Quaternion q = rotation;
            float tx = 2 * (q.y * v.z - q.z * v.y);
            float ty = 2 * (q.z * v.x - q.x * v.z);
            float tz = 2 * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + q.y * tz - q.z * ty,
                v.y + q.w * ty + q.z * tx - q.x * tz,
                v.z + q.w * tz + q.x * ty - q.y * tx);
        }
    }
}
