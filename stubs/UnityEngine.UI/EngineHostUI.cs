// Host-only UI input for the Unity stand-in (not a Unity API): clicks and typing delivered by the host.
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// Taps the active object with that name as a touch would: pointer enter, down, up, click
        /// and exit, each given to the handlers on the nearest object, from the named one up
        /// through its parents, that has any (Button clicks, Toggle flips, other handlers get the
        /// call). Returns false when no active object has the name: then the name becomes the label
        /// a GUI.Button answers true for during the next frame.
        /// </summary>
        public static bool Click(string name)
        {
            GameObject target = Find(name);
            if (target == null)
            {
                GUI.pendingLabel = name;
                return false;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            Send<IPointerExitHandler>(target, h => h.OnPointerExit(data));
            return true;
        }

        /// <summary>
        /// Types text into the input field on the active object with that name and ends the edit:
        /// the text is set (onValueChanged hears a change) and onEndEdit gets the final text.
        /// </summary>
        public static void Type(string name, string text)
        {
            GameObject target = Find(name);
            InputField field = target != null ? target.GetComponent<InputField>() : null;
            if (field == null || !field.Usable())
            {
                throw new InvalidOperationException("No usable input field named " + name);
            }
            field.text = text;
            field.onEndEdit.Invoke(field.text);
        }

        // Unity's event system logs a handler's exception and goes on.
        private static void Send<T>(GameObject target, Action<T> call)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                bool found = false;
                foreach (MonoBehaviour behaviour in t.gameObject.GetComponents<MonoBehaviour>())
                {
                    if (behaviour is T handler && behaviour.isActiveAndEnabled)
                    {
                        found = true;
                        try
                        {
                            call(handler);
                        }
                        catch (Exception e)
                        {
                            EngineCore.LogException(e);
                        }
                    }
                }
                if (found)
                {
                    return;
                }
            }
        }
    }
}
