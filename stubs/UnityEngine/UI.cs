// Stand-in for the Unity engine (UnityEngine): events, UI widgets and the event system.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Persistent listeners (as set in Unity's inspector) are serialized, so Instantiate copies
    // them with their targets remapped; runtime listeners are not copied.
    [Serializable]
    public class UnityEvent
    {
        [Serializable]
        private class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
        }

        [SerializeField] private List<PersistentCall> persistentCalls = new List<PersistentCall>();
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.RemoveAll(c => c == call);
        public void RemoveAllListeners() => calls.Clear();

        // Host side: wires a public method of target by name, with one argument or none.
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        public void Invoke()
        {
            foreach (PersistentCall p in persistentCalls.ToArray())
            {
                if (p.target != null)
                {
                    int count = p.argument == null ? 0 : 1;
                    MethodInfo m = p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                        .FirstOrDefault(x => x.Name == p.methodName && x.GetParameters().Length == count)
                        ?? throw new MissingMethodException(p.target.GetType().Name, p.methodName);
                    m.Invoke(p.target, BindingFlags.DoNotWrapExceptions, null, count == 0 ? null : new[] { p.argument }, null);
                }
            }
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        /// <summary>
        /// Does nothing in this stub, while Unity resizes the RectTransform to the sprite's size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // The host clicks through here; a hidden, disabled or non-interactable button ignores it.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (gameObject.Live && enabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        // The UI objects under the pointer, as the host says; none by default.
        public List<GameObject> hostHits = new List<GameObject>();

        protected virtual void OnEnable() => current = this;

        protected virtual void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        /// <summary>
        /// The list passed in is appended to, not cleared first as Unity does, and gets the host's
        /// hits in their order with no raycasters or sorting.
        /// </summary>
        public void RaycastAll(PointerEventData eventDataCurrent, List<RaycastResult> raycastResults)
        {
            foreach (GameObject hit in hostHits)
            {
                raycastResults.Add(new RaycastResult { gameObject = hit });
            }
        }
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is ignored and not stored, unlike Unity's PointerEventData.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
