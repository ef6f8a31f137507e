/*
 * Marks the bin as hovered while the pointer is over this object, so a drag released here is
 * trashed by SlotDecisions.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TrashArea : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        Core_Merge.SlotDecisions.HighlightBin(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Core_Merge.SlotDecisions.HighlightBin(false);
    }
}
