// Stand-in for Unity's physics (engine not available here): settings and forces are recorded, nothing is simulated.
namespace UnityEngine
{
    public enum ForceMode
    {
        VelocityChange = 2
    }

    public static class Physics
    {
        // Nothing is simulated here: the value has no effect.
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }

    public class Collider : Component
    {
    }

    public sealed class Rigidbody : Component
    {
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private bool m_UseGravity = true;

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        // Nothing simulates bodies here: a force is taken and has no effect.
        public void AddForce(Vector3 force, ForceMode mode)
        {
        }
    }
}
