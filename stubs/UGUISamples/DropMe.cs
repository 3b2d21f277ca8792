// Stand-in for Unity's UGUI drag-and-drop sample script DropMe (global namespace): a drop slot that
// tints containerImage with highlightColor while something with an Image sprite is dragged over it,
// restores the colour it had when enabled, and on drop shows the dragged sprite in receivingImage.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropMe : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler {
    public Image containerImage;
    public Image receivingImage;
    public Color highlightColor = Color.yellow;
    Color normalColor;

    public virtual void OnEnable() {
        if (containerImage != null) normalColor = containerImage.color;
    }

    public virtual void OnDrop(PointerEventData data) {
        if (containerImage != null) containerImage.color = normalColor;
        if (receivingImage == null) return;
        var sprite = DropSprite(data);
        if (sprite != null) receivingImage.sprite = sprite;
    }

    public virtual void OnPointerEnter(PointerEventData data) {
        if (containerImage != null && DropSprite(data) != null) containerImage.color = highlightColor;
    }

    public virtual void OnPointerExit(PointerEventData data) {
        if (containerImage != null) containerImage.color = normalColor;
    }

    static Sprite DropSprite(PointerEventData data) {
        if (data.pointerDrag == null) return null;
        var image = data.pointerDrag.GetComponent<Image>();
        return image == null ? null : image.sprite;
    }
}
