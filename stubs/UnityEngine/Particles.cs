// Stand-in for Unity's ParticleSystem (engine not available here): module settings are kept, no particles are made.
namespace UnityEngine
{
    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        TwoConstants = 3
    }

    public enum ParticleSystemShapeType
    {
        Cone = 4,
        ConeVolume = 8
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] private bool m_StartSize3D;
        [SerializeField] private MinMaxCurve m_StartSize = new MinMaxCurve(1f);
        [SerializeField] private MinMaxCurve m_StartSizeX = new MinMaxCurve(1f);
        [SerializeField] private MinMaxCurve m_StartSizeY = new MinMaxCurve(1f);
        [SerializeField] private MinMaxCurve m_StartSizeZ = new MinMaxCurve(1f);
        [SerializeField] private MinMaxCurve m_StartSpeed = new MinMaxCurve(5f);
        [SerializeField] private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        [SerializeField] private ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
        [SerializeField] private float m_Radius = 1f;
        [SerializeField] private float m_Length = 5f;
        [SerializeField] private bool m_ColorBySpeedEnabled;
        [SerializeField] private MinMaxGradient m_ColorBySpeed = new MinMaxGradient(Color.white);
        [SerializeField] private Vector2 m_ColorBySpeedRange = new Vector2(0f, 1f);
        [SerializeField] private MinMaxGradient m_ColorOverLifetime = new MinMaxGradient(Color.white);

        // The modules are handles, as in the engine: a copy writes through to this system.
        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        public ColorBySpeedModule colorBySpeed
        {
            get { return new ColorBySpeedModule(this); }
        }

        public ColorOverLifetimeModule colorOverLifetime
        {
            get { return new ColorOverLifetimeModule(this); }
        }

        [System.Serializable]
        public struct MinMaxCurve
        {
            [SerializeField] private ParticleSystemCurveMode m_Mode;
            [SerializeField] private float m_ConstantMin;
            [SerializeField] private float m_ConstantMax;

            public MinMaxCurve(float constant)
            {
                m_Mode = ParticleSystemCurveMode.Constant;
                m_ConstantMin = 0f;
                m_ConstantMax = constant;
            }

            public ParticleSystemCurveMode mode
            {
                get { return m_Mode; }
                set { m_Mode = value; }
            }

            public float constant
            {
                get { return m_ConstantMax; }
                set { m_ConstantMax = value; }
            }

            public float constantMin
            {
                get { return m_ConstantMin; }
                set { m_ConstantMin = value; }
            }

            public float constantMax
            {
                get { return m_ConstantMax; }
                set { m_ConstantMax = value; }
            }
        }

        [System.Serializable]
        public struct MinMaxGradient
        {
            [SerializeField] private Color m_Color;
            [SerializeField] private Gradient m_GradientMin;
            [SerializeField] private Gradient m_GradientMax;

            public MinMaxGradient(Color color)
            {
                m_Color = color;
                m_GradientMin = null;
                m_GradientMax = null;
            }

            public MinMaxGradient(Gradient gradient)
            {
                m_Color = Color.white;
                m_GradientMin = null;
                m_GradientMax = gradient;
            }

            public MinMaxGradient(Gradient min, Gradient max)
            {
                m_Color = Color.white;
                m_GradientMin = min;
                m_GradientMax = max;
            }

            public Color color
            {
                get { return m_Color; }
            }

            public Gradient gradientMax
            {
                get { return m_GradientMax; }
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool startSize3D
            {
                get { return system.m_StartSize3D; }
                set { system.m_StartSize3D = value; }
            }

            public MinMaxCurve startSize
            {
                get { return system.m_StartSize; }
                set { system.m_StartSize = value; }
            }

            public MinMaxCurve startSizeX
            {
                get { return system.m_StartSizeX; }
                set { system.m_StartSizeX = value; }
            }

            public MinMaxCurve startSizeY
            {
                get { return system.m_StartSizeY; }
                set { system.m_StartSizeY = value; }
            }

            public MinMaxCurve startSizeZ
            {
                get { return system.m_StartSizeZ; }
                set { system.m_StartSizeZ = value; }
            }

            public MinMaxCurve startSpeed
            {
                get { return system.m_StartSpeed; }
                set { system.m_StartSpeed = value; }
            }

            public MinMaxGradient startColor
            {
                get { return system.m_StartColor; }
                set { system.m_StartColor = value; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public ParticleSystemShapeType shapeType
            {
                get { return system.m_ShapeType; }
                set { system.m_ShapeType = value; }
            }

            public float radius
            {
                get { return system.m_Radius; }
                set { system.m_Radius = value; }
            }

            public float length
            {
                get { return system.m_Length; }
                set { system.m_Length = value; }
            }
        }

        public struct ColorBySpeedModule
        {
            private readonly ParticleSystem system;

            internal ColorBySpeedModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.m_ColorBySpeedEnabled; }
                set { system.m_ColorBySpeedEnabled = value; }
            }

            public MinMaxGradient color
            {
                get { return system.m_ColorBySpeed; }
                set { system.m_ColorBySpeed = value; }
            }

            public Vector2 range
            {
                get { return system.m_ColorBySpeedRange; }
                set { system.m_ColorBySpeedRange = value; }
            }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem system;

            internal ColorOverLifetimeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient color
            {
                get { return system.m_ColorOverLifetime; }
                set { system.m_ColorOverLifetime = value; }
            }
        }
    }
}
