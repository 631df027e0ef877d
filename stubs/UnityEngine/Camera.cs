// Stand-in for Unity's UnityEngine.Camera and UnityEngine.Ray (engine not available here).
using System;

namespace UnityEngine
{
    /// <summary>A perspective (or, set by a scene, orthographic) camera looking along its transform's forward; nothing is rendered.</summary>
    public sealed class Camera : Behaviour
    {
        private bool m_Orthographic;
        private float m_OrthographicSize = 5f;
        private float m_FieldOfView = 60f;
        private float m_NearClipPlane = 0.3f;
        private float m_FarClipPlane = 1000f;

        /// <summary>The enabled camera on the active object named "Main Camera", else the first enabled active camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in EngineCore.objects)
                {
                    if (go.destroyed || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in go.components)
                    {
                        if (c is Camera cam && cam.m_Enabled)
                        {
                            if (go.name == "Main Camera")
                            {
                                return cam;
                            }
                            first = first ?? cam;
                        }
                    }
                }
                return first;
            }
        }

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
            set { m_NearClipPlane = value; }
        }

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        /// <summary>
        /// The world point at position.z units in front of the camera under the screen point; an
        /// orthographic camera shows orthographicSize units from the screen's centre to its top.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            if (m_Orthographic)
            {
                float unit = 2f * m_OrthographicSize / Screen.height;
                Vector3 local = new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
                return t.position + t.rotation * local;
            }
            return t.position + t.rotation * (ViewDirection(position) * position.z);
        }

        /// <summary>The ray through the screen point; only its direction is kept, as nothing asks for the origin.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(transform.rotation * ViewDirection(pos));
        }

        // In camera space, the point under the screen position at one unit of depth.
        private Vector3 ViewDirection(Vector3 screen)
        {
            float tan = (float)Math.Tan(m_FieldOfView * Math.PI / 360.0);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3((screen.x / Screen.width * 2f - 1f) * tan * aspect, (screen.y / Screen.height * 2f - 1f) * tan, 1f);
        }
    }

    public struct Ray
    {
        private Vector3 m_Direction;

        internal Ray(Vector3 direction)
        {
            m_Direction = direction.normalized;
        }

        public Vector3 direction
        {
            get { return m_Direction; }
        }
    }
}
