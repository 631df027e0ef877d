/*
 * FogTex loads the RenderTexture at Resources path ColorTexture/Fog on each read, giving null if
 * absent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
	public class ARCameraTexture : Generic.Singleton< ARCameraTexture >
	{
        public Texture FogTex
        {
            get { return Resources.Load<RenderTexture>("ColorTexture/Fog"); }
        }
	}
}
