// Small helpers for the scene builders: objects, components with their serialized fields, and
// the usual UI pieces, as a scene file would hold them.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Holds no state; each helper adds to the live scene at once, so callers build a parent before
    /// the children they pass it to.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// An object under a RectTransform parent gets a RectTransform too, so everything built
        /// under a canvas can be cast to RectTransform; with no parent the object stays at the
        /// scene root.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent);
                if (parent is RectTransform)
                {
                    go.AddComponent<RectTransform>();
                }
            }
            go.SetActive(active);
            return go;
        }

        /// <summary>Adds a component and sets its serialized fields: name, value, name, value...</summary>
        public static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            T component = go.AddComponent<T>();
            // Fields come as name/value pairs and each name is cast to string; the loop stops at
            // the last full pair, so an unpaired trailing name is ignored.
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                EngineHost.Set(component, (string)fields[i], fields[i + 1]);
            }
            return component;
        }

        public static Transform Canvas(string name = "Canvas")
        {
            GameObject go = Obj(name);
            // The root canvas gets a RectTransform so that Obj adds one to every child built under
            // it.
            go.AddComponent<RectTransform>();
            return go.transform;
        }

        public static Text Label(string name, Transform parent, string text = "", bool active = true)
        {
            return Add<Text>(Obj(name, parent, active), "m_Text", text);
        }

        public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            // The Image is added before the Button, and a click listener is added only when one is
            // given.
            Add<Image>(go);
            Button button = Add<Button>(go);
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }
    }
}
