// Stands in for Unity's UnityEngine.dll so that the Sensor library builds and runs outside Unity.
namespace UnityEngine
{
    public class GameObject
    {
        public GameObject()
        {
            transform = new Transform();
        }

        public Transform transform { get; }
    }
}
