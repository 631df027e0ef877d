/*
 * Scales a particle system once at Start, using SceneMap.RootScale or this transform's X lossy
 * scale as the factor. Start sizes and speed, cone shape dimensions and the colour-by-speed range
 * are multiplied by it. The module structs write through to the particle system, so the changes
 * take effect even though the returned values are discarded.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    [RequireComponent(typeof(ParticleSystem))]
	public class ScaledParticles : MonoBehaviour
	{
        [SerializeField]
        private bool useRootScale;

        void Start()
        {
            float scale = useRootScale ? SceneMap.RootScale : transform.lossyScale.x;
            ParticleSystem ps = GetComponent<ParticleSystem>();
            ChangeMainScale(ps.main, scale);
            ChangeShapeScale(ps.shape, scale);
            ChangeColorBySpeed(ps.colorBySpeed, scale);
        }
        /// <summary>
        /// MinMaxCurve is a struct, so the scaled copy is returned for the caller to assign back.
        /// Only the constant modes are scaled and curve modes pass through unchanged; TwoConstants
        /// 4 to 6 at scale 0.5 becomes 2 to 3.
        /// </summary>
        static ParticleSystem.MinMaxCurve Multi(ParticleSystem.MinMaxCurve curve, float scale)
        {
            switch (curve.mode)
            {
                case ParticleSystemCurveMode.Constant: curve.constant *= scale; break;
                case ParticleSystemCurveMode.TwoConstants: curve.constantMin *= scale; curve.constantMax *= scale; break;
                default: break;
            }
            return curve;
        }
        static ParticleSystem.ShapeModule ChangeShapeScale(ParticleSystem.ShapeModule shapeModule, float scale)
        {
            // Only cone shapes are resized; every other shape type keeps its size.
            switch (shapeModule.shapeType)
            {
                case ParticleSystemShapeType.Cone: shapeModule.radius *= scale; break;
                case ParticleSystemShapeType.ConeVolume: shapeModule.radius *= scale; shapeModule.length *= scale; break;
                default: break;
            }
            return shapeModule;
        }
        static ParticleSystem.MainModule ChangeMainScale(ParticleSystem.MainModule mainModule, float scale)
        {
            if (mainModule.startSize3D)
            {
                mainModule.startSizeX = Multi(mainModule.startSizeX, scale);
                mainModule.startSizeY = Multi(mainModule.startSizeY, scale);
                mainModule.startSizeZ = Multi(mainModule.startSizeZ, scale);
            }
            else
            {
                mainModule.startSize = Multi(mainModule.startSize, scale);
            }
            mainModule.startSpeed = Multi(mainModule.startSpeed, scale);
            return mainModule;
        }
        static ParticleSystem.ColorBySpeedModule ChangeColorBySpeed(ParticleSystem.ColorBySpeedModule colorBySpeedModule, float scale)
        {
            if (colorBySpeedModule.enabled)
            {
                colorBySpeedModule.range *= scale;
            }
            return colorBySpeedModule;
        }
	}
}
