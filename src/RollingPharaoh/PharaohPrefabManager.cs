/*
 * Loads per-pharaoh assets from Resources under "Pharaohs/{name}/{resource}" and builds player
 * instances or display models from them. The selected pharaoh name lives in PlayerPrefs. The
 * current prefab, material and texture are all resolved from that name on every access. When an
 * asset is missing, Load falls back to the default pharaoh's folder and then to a color-indexed
 * variant.
 */
using System;
using UnityEngine;

namespace Dalrero.RollingPharaoh {
    public class PharaohPrefabManager : MonoBehaviour {
        public const string PathFormat = "Pharaohs/{0}/{1}";
        public const string DefaultName = "Default";
        const string PrefabName = "Player";
        const string PharaohMatName = "PlayerMat";
        const string PharaohTexName = "PlayerTex";
        const string MinPharaohMatName = "MinPlayerMat";
        const string MinPharaohTexName = "MinPlayerTex";
        const string PharaohNameKeyName = "PharaohPrefab_Name";
        public static string CurPharaohName
        {
            get
            {
                // Falls back to DefaultName when no choice has been saved.
                return PlayerPrefs.HasKey(PharaohNameKeyName) ? PlayerPrefs.GetString(PharaohNameKeyName) : DefaultName;
            }
            set
            {
                PlayerPrefs.SetString(PharaohNameKeyName, value);
                PlayerPrefs.Save();
            }
        }
        public static PlayerController CurPharaohPrefab
        {
            get
            {
                return Load<PlayerController>(PrefabName);
            }
        }
        public static Material CurPharaohMaterial
        {
            get
            {
                // Uses the prefab's sharedMaterial, so textures set through it apply to the asset
                // and to every instance using that material.
                return CurPharaohPrefab.WholePlayer.GetComponentInChildren<MeshRenderer>().sharedMaterial;
            }
        }
        public static Texture CurPharaohTexture
        {
            get
            {
                return Load<Texture>(PharaohTexName);
            }
        }

        public static T Load<T>(string resourcesName) where T : UnityEngine.Object
        {
            return Load<T>(CurPharaohName, resourcesName);
        }

        public static T Load<T>(string pharaohName, string resourcesName) where T : UnityEngine.Object
        {
            // Fallback order, for example with name "Gold", resource "PlayerTex" and color index
            // 2: Pharaohs/Gold/PlayerTex, then Pharaohs/Default/PlayerTex, then
            // Pharaohs/Default/PlayerTex2. The result is null if none exist. For the default name
            // the middle step is skipped.
            T resource = Resources.Load<T>(GetPath(pharaohName, resourcesName));
            if (resource == null) {
                //Use default
                if (pharaohName != DefaultName) {
                    resource = Resources.Load<T>(GetPath(DefaultName, resourcesName));

                    if (resource == null) {
                        //Use first path
                        resource = Resources.Load<T>(GetPath(DefaultName, resourcesName + ColorManager.CurColorIndex));
                    }
                } else {
                    //Use first path
                    resource = Resources.Load<T>(GetPath(DefaultName, resourcesName + ColorManager.CurColorIndex));
                }
            }

            return resource;
        }

        public static void RefreshPharaohTexture()
        {
            CurPharaohMaterial.SetTexture("_MainTex", CurPharaohTexture);
        }

        public static void SetFogTexture(Texture fogTex)
        {
            CurPharaohMaterial.SetTexture("_FogTex", fogTex);
        }

        public static string GetPath(string pharaohName, string resourcesName)
        {
            return string.Format(PathFormat, pharaohName, resourcesName);
        }

        public static PlayerController CreatePharaoh(Transform parent = null){
            // Reuses PlayerController.Instance when one exists, and in that case parent is
            // ignored.
            PlayerController pc = PlayerController.Instance;
            if(pc == null){
                pc = Instantiate<PlayerController>(CurPharaohPrefab, parent);
            }
            return pc;
        }

        public static GameObject CreatePharaohModel(string pharaohName){
            PlayerController playerPrefab = Load<PlayerController>(pharaohName, PrefabName);

            PlayerRoll rollPrefab = playerPrefab.WholePlayer;
            PlayerRoll roll = Instantiate(rollPrefab);
            GameObject roller = roll.gameObject;

            MeshRenderer meshRenderer = roller.GetComponentInChildren<MeshRenderer>();
            // Strips the collider and the PlayerRoll component so the copy is a passive model.
            // Destroy takes effect later, so the renderer found above stays usable.
            Destroy(roll.GetComponentInChildren<Collider>());
            Destroy(roll);

            Texture tex = Load<Texture>(pharaohName, PharaohTexName);
            // Going through material rather than sharedMaterial gives this copy its own material,
            // so the texture change doesn't touch the prefab.
            meshRenderer.material.SetTexture("_MainTex", tex);

            return roller;
        }
    }
}
