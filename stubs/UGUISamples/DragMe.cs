// Stand-in for Unity's UGUI drag-and-drop sample script DragMe (global namespace): while dragged,
// an "icon" GameObject showing this object's Image sprite follows the pointer, under the root of
// this object's hierarchy (the canvas); it is destroyed when the drag ends.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragMe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    GameObject draggingIcon;

    public virtual void OnBeginDrag(PointerEventData eventData) {
        var source = GetComponent<Image>();
        if (source == null) return;
        draggingIcon = new GameObject("icon");
        draggingIcon.transform.SetParent(transform.root, false);
        draggingIcon.AddComponent<Image>().sprite = source.sprite;
        OnDrag(eventData);
    }

    public virtual void OnDrag(PointerEventData eventData) {
        if (draggingIcon != null) draggingIcon.transform.position = eventData.position;
    }

    public virtual void OnEndDrag(PointerEventData eventData) {
        if (draggingIcon != null) Destroy(draggingIcon);
        draggingIcon = null;
    }
}
