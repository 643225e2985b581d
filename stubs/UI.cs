// Stand-in for the Unity engine's UI (UnityEngine.UI: Graphic, Image, Text, Button, ContentSizeFitter; CanvasGroup;
// UnityEngine.EventSystems.EventSystem; UnityEngine.Events.UnityEvent): the widgets keep what the scripts
// set on them, a Button runs its onClick listeners when the host clicks it, a ContentSizeFitter grows its
// box with its Text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    /// <summary>Stand-in for the layout's vertical fit: each frame the box's height becomes that of its Text's lines, wrapped
    /// at the box's width, at the engine's default font size of 14 (about 7 wide and 16 high a letter).</summary>
    public class ContentSizeFitter : MonoBehaviour
    {
        const float LetterWidth = 7, LineHeight = 16;

        void Update()
        {
            var box = (RectTransform)transform;
            int perLine = Math.Max(1, (int)(box.sizeDelta.x / LetterWidth));
            int lines = GetComponent<Text>().text.Split('\n').Sum(line => Math.Max(1, (line.Length + perLine - 1) / perLine));
            box.sizeDelta = new Vector2(box.sizeDelta.x, lines * LineHeight);
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>A click as the event system delivers it: only to an active, interactable button.</summary>
        public void Click() { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => (EventSystem)Object.FindObjectOfType(typeof(EventSystem));
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
