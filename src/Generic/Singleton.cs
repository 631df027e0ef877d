/*
 * Gives each MonoBehaviour subclass T one shared instance through a static field. Instance returns
 * the cached object if there is one. Otherwise it searches the scene, and only when nothing is
 * found does it act by type: it instantiates a Resources prefab for IPrefabSingleton types, adds
 * the component to a new GameObject for other types, and leaves the result null for
 * INotCreateSingleton types. Awake overwrites the cache with the newest object, and OnDestroy
 * clears the cache only when it holds that object.
 */
using UnityEngine;

namespace Dalrero.Generic
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;
        protected Singleton() { }
        public static T Instance
        {
            get
            {
                // Unity's overloaded equality treats a destroyed object as null, so a destroyed
                // instance leads to a fresh lookup.
                if (instance == null)
                {
                    T[] instancesInScene = FindObjectsOfType<T>();
                    if (instancesInScene == null || instancesInScene.Length <= 0)
                    {
                        if (typeof(IPrefabSingleton).IsAssignableFrom(typeof(T)))
                        {
                            T prefabObj = Resources.Load<T>("SingletonPrefabs/" + Albevo.DataSaver.GetTypeName<T>());
                            instance = Instantiate<T>(prefabObj);
                        }
                        else if (!typeof(INotCreateSingleton).IsAssignableFrom(typeof(T)))
                        {
                            instance = new GameObject(Albevo.DataSaver.GetTypeName<T>()).AddComponent<T>();
                        }
                    }
                    else
                    {
                        instance = instancesInScene[0];
                        // The first object found is kept; extra copies only log an error and stay
                        // in the scene.
                        if (instancesInScene.Length > 1)
                        {
                            Debug.LogErrorFormat("There is more than one {0} in the scene!", typeof(T));
                        }
                    }
                }

                return instance;
            }
            protected set { instance = value; }
        }
        /// <summary>
        /// Reads the cache through UnityEngine.Object's implicit bool conversion, without searching
        /// or creating anything.
        /// </summary>
        public static bool HasInstance { get { return instance; } }

        protected virtual void Awake()
        {
            instance = this as T;
        }
        protected virtual void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
