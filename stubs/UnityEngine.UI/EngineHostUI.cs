// Host-only UI input for the Unity stand-in (not a Unity API): clicks and typing delivered by the host.
using System;
using System.Collections.Generic;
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
            Press(target, 0f, true);
            return true;
        }

        /// <summary>
        /// Holds the pointer on the active object with that name: pointer enter and down, the
        /// frames of those seconds, then up and exit.
        /// </summary>
        public static void Hold(string name, float seconds)
        {
            Press(FindOrThrow(name), seconds, false);
        }

        // Pointer enter and down, the frames of those seconds, up, the click if asked, and exit.
        private static void Press(GameObject target, float seconds, bool click)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Wait(seconds);
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            if (click)
            {
                Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            }
            Send<IPointerExitHandler>(target, h => h.OnPointerExit(data));
        }

        /// <summary>
        /// Drags on the active object with that name, from its screen point by delta: pointer down
        /// (and the potential drag), begin drag, the pointer moving over six frames, a rest of
        /// 0.25 s, then pointer up and end drag.
        /// </summary>
        public static void Drag(string name, Vector2 delta)
        {
            GameObject target = FindOrThrow(name);
            Vector3 point = target.transform.position;
            Vector2 start = new Vector2(point.x, point.y);
            PointerEventData data = new PointerEventData(EventSystem.current) { position = start };
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Send<IInitializePotentialDragHandler>(target, h => h.OnInitializePotentialDrag(data));
            Step();
            Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
            for (int i = 1; i <= 6; i++)
            {
                data.position = start + delta * (i / 6f);
                Send<IDragHandler>(target, h => h.OnDrag(data));
                Step();
            }
            Wait(0.25f);
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
        }

        /// <summary>
        /// Types text into the input field on the active object with that name and ends the edit:
        /// the text is set (onValueChanged hears a change) and onEndEdit gets the final text. On a
        /// scroll bar the text is the value its handle is dragged to (onValueChanged hears it).
        /// </summary>
        public static void Type(string name, string text)
        {
            GameObject target = Find(name);
            Scrollbar bar = target != null ? target.GetComponent<Scrollbar>() : null;
            if (bar != null && bar.Usable())
            {
                bar.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                return;
            }
            InputField field = target != null ? target.GetComponent<InputField>() : null;
            if (field == null || !field.Usable())
            {
                throw new InvalidOperationException("No usable input field or scroll bar named " + name);
            }
            field.text = text;
            field.onEndEdit.Invoke(field.text);
        }

        private static GameObject FindOrThrow(string name)
        {
            return Find(name) ?? throw new InvalidOperationException("No active object named " + name);
        }

        // As Unity's event system: the enabled handlers on the nearest object are collected first,
        // then each is called; a handler's exception is logged and the next goes on.
        private static void Send<T>(GameObject target, Action<T> call)
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                var handlers = new List<T>();
                foreach (MonoBehaviour behaviour in t.gameObject.GetComponents<MonoBehaviour>())
                {
                    if (behaviour is T handler && behaviour.isActiveAndEnabled)
                    {
                        handlers.Add(handler);
                    }
                }
                foreach (T handler in handlers)
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception e)
                    {
                        EngineCore.LogException(e);
                    }
                }
                if (handlers.Count > 0)
                {
                    return;
                }
            }
        }
    }
}
