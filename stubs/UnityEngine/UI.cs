// A stand-in for the Unity engine: the UI, event system and event types the scripts use, as plain state.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        /// <summary>
        /// Calls each listener; one that throws is logged and the rest still run.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                try { call(); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        [System.NonSerialized] public UnityEvent onClick = new UnityEvent();

        public void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>
        /// Shows the button as highlighted; there is nothing to draw here.
        /// </summary>
        public void OnSelect(BaseEventData eventData) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public enum EventTriggerType { PointerEnter, PointerExit }

    /// <summary>
    /// Holds the pointer enter and exit entries that the host wires up and fires.
    /// </summary>
    public class EventTrigger : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<EventTriggerType, UnityEvent> entries = new Dictionary<EventTriggerType, UnityEvent>();

        public void AddListener(EventTriggerType type, UnityAction call)
        {
            if (!entries.ContainsKey(type)) entries[type] = new UnityEvent();
            entries[type].AddListener(call);
        }

        public void Invoke(EventTriggerType type)
        {
            if (entries.TryGetValue(type, out UnityEvent e)) e.Invoke();
        }
    }

    /// <summary>
    /// Holds the selected object; a Submit press clicks the selected button.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        static EventSystem currentSystem;
        GameObject selected;

        public static EventSystem current { get { return currentSystem; } }
        public GameObject currentSelectedGameObject { get { return selected; } }

        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }

        void Awake() { currentSystem = this; }

        void Update()
        {
            if (!Input.GetButtonDown("Submit") || selected == null || !selected.activeInHierarchy) return;
            Button button = selected.GetComponent<Button>();
            if (button != null && button.enabled) button.onClick.Invoke();
        }
    }
}

namespace UnityEngine.Tilemaps
{
    internal class Tilemap { }
}
