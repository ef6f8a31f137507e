/*
 * One board cell that holds at most one MergeItem and can be locked or hold a box. Pointer events
 * feed the shared highlight in SlotManager and the drag logic in SlotDecisions. Dragging moves the
 * item's transform under the pointer, and ending the drag hands this slot and the highlighted slot
 * to MergeItemDragged. A click on a locked slot takes its item off the track and unlocks it, and a
 * click on a box slot opens the box.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Slot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    [SerializeField] private GameObject lockSprite;
    [SerializeField] private int slotNumber;

    public int SlotNumber { get { return slotNumber; } }

    public MergeItem MergeItem { get; private set; }
    public Box Box { get; private set; }

    public bool IsOccupied { get { return MergeItem != null; } }
    public bool IsLocked { get; private set; }       
    public bool IsBox { get; private set; }

    private TutorialTag tutorialTag;
    private Canvas canvas;

    private void Awake()
    {
        MergeItem = null;
        Box = null;

        // Slot 0 is the only slot tagged for the first unlock tutorial step, and clicks on every
        // other slot are checked against NoTag.
        if (SlotNumber == 0)
        {
            tutorialTag = TutorialTag.Unlock1;
        }
        else
        {
            tutorialTag = TutorialTag.NoTag;
        }
    }

    private void Start()
    {
        canvas = Core_Merge.UIManager.MainCanvas;
    }

    public void SetMergeItem(MergeItem mi)
    {
        MergeItem = mi;
    }

    public void Empty()
    {
        MergeItem = null;
    }

    /// <summary>
    /// Lock and Unlock both call into MergeItem, so they need an item in the slot.
    /// </summary>
    public void Lock()
    {
        MergeItem.MakeTransparent(true);
        MergeItem.ShowLockedButton(true);
        IsLocked = true;
    }

    public void Unlock()
    {
        MergeItem.MakeTransparent(false);
        MergeItem.ShowLockedButton(false);
        IsLocked = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Core_Merge.SlotManager.SetHighlightedSlot(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Core_Merge.SlotManager.SetHighlightedSlot(null);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (MergeItem != null && eventData.dragging && !IsLocked && !IsBox)
        {
            Core_Merge.SlotDecisions.SetIsDraggingObject(true);

            Vector2 position;
            // The mouse position is converted into the canvas's local space and then back to world
            // space, so the item follows the pointer under the canvas camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle((canvas.transform as RectTransform), Input.mousePosition, canvas.worldCamera, out position);

            MergeItem.transform.position = canvas.transform.TransformPoint(position);

            // Moving this slot last among its siblings makes it draw over the other slots.
            transform.SetAsLastSibling();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The flag is cleared before the item check so it resets even when nothing moves.
        Core_Merge.SlotDecisions.SetIsDraggingObject(false);

        if (MergeItem != null && !IsLocked && !IsBox)
        {
            Core_Merge.SlotDecisions.MergeItemDragged(this, Core_Merge.SlotManager.HighlightedSlot);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(!Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            return;
        }

        if(IsLocked)
        {
            Core_Track.TrackManager.RemoveCharacterFromTrack(this);
            Unlock();
        }
        else if(IsBox)
        {
            // The box flag is cleared and saved before opening, so the stored slot data no longer
            // lists a box here.
            IsBox = false;
            Core_Merge.SaveLoad.SaveSlotData();

            Box.Open(this);
        }
    }

    public void AssignBox(Box box)
    {
        Box = box;
        IsBox = true;
    }
}
