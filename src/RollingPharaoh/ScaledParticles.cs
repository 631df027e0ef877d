using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    [RequireComponent(typeof(ParticleSystem))]
	public class ScaledParticles : MonoBehaviour
	{
        [SerializeField]
        private bool useRootScale;

        /// <summary>
        /// Scales by the scene root scale or by this object's world x scale, once at start.
        /// </summary>
        void Start()
        {
            // Example: a factor of 0.5 halves start size, start speed, cone radius and
            // colour-by-speed range.
            float floatValue = useRootScale ? SceneMap.RootScale : transform.lossyScale.x;
            ParticleSystem ps = GetComponent<ParticleSystem>();
            // Module structs write through to the particle system, so the returned copies can be
            // ignored.
            ChangeMainScale(ps.main, floatValue);
            ChangeShapeScale(ps.shape, floatValue);
            ChangeColorBySpeed(ps.colorBySpeed, floatValue);
        }
        static ParticleSystem.MinMaxCurve Multi(ParticleSystem.MinMaxCurve curve, float floatValue)
        {
            // Only constant modes are scaled; curve and gradient modes pass through unchanged.
            switch (curve.mode)
            {
                case ParticleSystemCurveMode.Constant: curve.constant *= floatValue; break;
                case ParticleSystemCurveMode.TwoConstants: curve.constantMin *= floatValue; curve.constantMax *= floatValue; break;
                default: break;
            }
            return curve;
        }
        static ParticleSystem.ShapeModule ChangeShapeScale(ParticleSystem.ShapeModule shapeModule, float floatValue)
        {
            // Only cone shapes are scaled; every other shape keeps its authored size.
            switch (shapeModule.shapeType)
            {
                case ParticleSystemShapeType.Cone: shapeModule.radius *= floatValue; break;
                case ParticleSystemShapeType.ConeVolume: shapeModule.radius *= floatValue; shapeModule.length *= floatValue; break;
                default: break;
            }
            return shapeModule;
        }
        static ParticleSystem.MainModule ChangeMainScale(ParticleSystem.MainModule mainModule, float floatValue)
        {
            // With 3D start size each axis curve has to be scaled on its own, because the single
            // startSize is not used then.
            if (mainModule.startSize3D)
            {
                mainModule.startSizeX = Multi(mainModule.startSizeX, floatValue);
                mainModule.startSizeY = Multi(mainModule.startSizeY, floatValue);
                mainModule.startSizeZ = Multi(mainModule.startSizeZ, floatValue);
            }
            else
            {
                mainModule.startSize = Multi(mainModule.startSize, floatValue);
            }
            // Start speed is scaled too, so particles travel the same distance relative to their
            // size.
            mainModule.startSpeed = Multi(mainModule.startSpeed, floatValue);
            return mainModule;
        }
        static ParticleSystem.ColorBySpeedModule ChangeColorBySpeed(ParticleSystem.ColorBySpeedModule colorBySpeedModule, float floatValue)
        {
            if (colorBySpeedModule.enabled)
            {
                // The speed range has to follow the scaled start speed, or colours would map to
                // different speeds.
                colorBySpeedModule.range *= floatValue;
            }
            return colorBySpeedModule;
        }
	}
}
