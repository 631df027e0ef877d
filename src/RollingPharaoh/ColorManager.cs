/*
 * Applies one of several color themes to shared materials and to global shader fog values, and is
 * a prefab singleton loaded from Resources. Awake picks the theme from the stage of the saved last
 * level. ChangeColor loads that theme's main and fog textures by index, writes them and the tint
 * colors into the materials, then Refresh sets the fog height and depth from the scene root. The
 * static curColor index is also used in the names of themed sprites loaded by GetSprite and
 * GetArrow.
 */
using Dalrero.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dalrero.RollingPharaoh
{
    public class ColorManager : Singleton<ColorManager>, IPrefabSingleton
    {
        /// <summary>
        /// from Assets/Resources
        /// </summary>
        public const string UVPath = "ColorTexture/";

        [SerializeField]
        Material transparentMat;

        [SerializeField]
        Material opaqueMat;

        [SerializeField]
        Material cubeMat;

        [SerializeField]
        Material fogBackgroundMat;

        [SerializeField]
        Color[] cubeColors;

        [SerializeField]
        Material transferMat;

        [SerializeField]
        Color[] transferColor;

        [SerializeField]
        Material victoryMat;

        [SerializeField]
        float fogDepth = 27;

        /// <summary>
        /// Stays -1 until ChangeColor runs. CurColorIndex reports that as 0, but GetArrow and
        /// GetSprite append the raw value.
        /// </summary>
        static int curColor = -1;
        public static int CurColorIndex
        {
            get
            {
                return curColor < 0 ? 0 : curColor;
            }
        }

        public void ChangeColor(int colorIndex)
        {
            curColor = colorIndex;
            string colorStr = colorIndex.ToString();
            // Texture names are a prefix plus the index, so index 2 loads ColorTexture/Color2 and
            // then ColorTexture/Fog2.
            Texture tex = Resources.Load<Texture>(UVPath + "Color" + colorStr);
            transparentMat.SetTexture("_MainTex", tex);
            opaqueMat.SetTexture("_MainTex", tex);
            PharaohPrefabManager.RefreshPharaohTexture();
            // cubeColors and transferColor must each have an entry at colorIndex.
            cubeMat.SetColor("_Color", cubeColors[colorIndex]);
            transferMat.SetColor("_Color", transferColor[colorIndex]);
            victoryMat.SetColor("_TintColor", transferColor[colorIndex]);
            Texture fogTex = Resources.Load<Texture>(UVPath + "Fog" + colorStr);
            SetFogTexture(fogTex);
            Refresh();
        }

        protected override void Awake()
        {
            base.Awake();
            int lastLevel = StageManager.LevelToStage(ClassicalModeOrder.GetLastLevel());
            // Stage 1 maps to theme 0 and the themes cycle; with 4 cube colors, stage 6 gives
            // (6-1) % 4 = 1.
            int colorIndex = (lastLevel - 1) % cubeColors.Length;
            ChangeColor(colorIndex);
        }

        public void SetFogTexture(Texture fogTex)
        {
            opaqueMat.SetTexture("_FogTex", fogTex);
            PharaohPrefabManager.SetFogTexture(fogTex);
            cubeMat.SetTexture("_FogTex", fogTex);
            fogBackgroundMat.SetTexture("_FogTex", fogTex);
        }

        public void Refresh()
        {
            float realFogDepth;
            float fogPosition;
            // In AR the fog depth is zero and the fog sits at the root's height. Otherwise the
            // depth scales with the root and the fog lies that far below it, so a depth of 27 at
            // scale 0.5 places it 13.5 below.
            if (ARController.IsAROpen)
            {
                realFogDepth = 0;
                fogPosition = SceneMap.RootTransform.position.y;
            }
            else
            {
                realFogDepth = fogDepth * SceneMap.RootScale;
                fogPosition = -realFogDepth + SceneMap.RootPosition.y;
            }
            Debug.LogFormat("realFogDepth = {0}", realFogDepth);
            Shader.SetGlobalFloat("_FogPosition", fogPosition);
            Shader.SetGlobalFloat("_FogDepth", realFogDepth);
        }

        [ContextMenu("Next Color")]
        public void NextColor()
        {
            // Cycles through the themes, and from the initial -1 it moves to 0.
            ChangeColor((curColor + 1) % cubeColors.Length);
        }

        public static Sprite GetArrow()
        {
            return Resources.Load<Sprite>(UVPath + "Arrow" + curColor);
        }

        /// <summary>
        /// 获得ColorManager进行染色后的图片
        /// </summary>
        /// <param name="dirName">图片名所在的子目录名称</param>
        /// <param name="spriteName">执行的图片名</param>
        /// <returns>得到的图片</returns>
        public static Sprite GetSprite(string dirName, string spriteName)
        {
            // For example, dirName Icons, color 1 and spriteName Star load
            // ColorTexture/Icons1/Star.
            return Resources.Load<Sprite>(string.Format("{0}{1}{2}/{3}", UVPath, dirName, curColor, spriteName));
        }

        /// <summary>
        /// 获得ColorManager进行染色后的图片，并指明图片路径
        /// </summary>
        /// <param name="spritePath">图片的路径</param>
        /// <returns></returns>
        public static Sprite GetSprite(string spritePath)
        {
            // The index is appended to the path itself, so Button with color 2 loads
            // ColorTexture/Button2.
            return Resources.Load<Sprite>(string.Format("{0}{1}{2}", UVPath, spritePath, curColor));
        }

        static void ChangeColorTo0()
        {
            ColorManager.Instance.ChangeColor(0);
        }

        static void ChangeColorTo1()
        {
            ColorManager.Instance.ChangeColor(1);
        }

        static void ChangeColorTo2()
        {
            ColorManager.Instance.ChangeColor(2);
        }

        static void ChangeColorTo3()
        {
            ColorManager.Instance.ChangeColor(3);
        }


    }
}
