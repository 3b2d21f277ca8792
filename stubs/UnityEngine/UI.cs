// Stand-in for Unity's engine (UnityEngine.UI, .Events, .EventSystems): UI components that hold
// their values (nothing is drawn), UnityEvent, the UGUI event interfaces and PointerEventData.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent {
        [SerializeField] List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems {
    public class UIBehaviour : MonoBehaviour { }
    public class BaseEventData { }

    public class PointerEventData : BaseEventData {
        public GameObject pointerDrag { get; set; }
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI {
    public abstract class Graphic : UIBehaviour {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic {
        public Sprite sprite;
    }

    public class Text : MaskableGraphic {
        public string text = "";
    }

    public class Selectable : UIBehaviour {
        public bool interactable = true;
    }

    /// <summary>
    /// Nothing here fires onClick, so only an explicit onClick.Invoke() runs the listeners; Unity's
    /// Button invokes onClick when the button is clicked.
    /// </summary>
    public class Button : Selectable {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable {
        /// <summary>
        /// This is a plain field with no range or event. Unity's Slider clamps value between
        /// minValue and maxValue and raises onValueChanged.
        /// </summary>
        public float value;
    }

    public class ToggleGroup : UIBehaviour { }
    public class ContentSizeFitter : UIBehaviour { }
    public abstract class LayoutGroup : UIBehaviour { }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine.Advertisements {
    public static class Advertisement { }
}

namespace UnityEngine.Analytics {
    public static class Analytics { }
}
