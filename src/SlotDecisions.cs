/*
 * Decides what a finished drag does. HighlightTrack, HighlightBin and SetIsDraggingObject record
 * flags set by pointer handlers. MergeItemDragged reads them in priority order: the track first,
 * then the bin, an invalid target, an empty slot, a slot of a different level, a pair at the top
 * level, and finally a merge. Moving, swapping, trashing and merging each save the slot data.
 */
using UnityEngine;

public class SlotDecisions : MonoBehaviour
{
    [SerializeField] private GameObject trackDragAreaSpriteObject;

    public bool TrackIsHighlighted { get; private set; }
    public bool BinIsHighlighted { get; private set; }
    public bool IsDraggingObject { get; private set; }

    public void HighlightTrack(bool isOn)
    {
        TrackIsHighlighted = isOn;
        // The drop-zone sprite shows only while the track is hovered during a drag.
        trackDragAreaSpriteObject.SetActive(TrackIsHighlighted && IsDraggingObject);
    }

    public void HighlightBin(bool isOn)
    {
        BinIsHighlighted = isOn;
    }

    public void SetIsDraggingObject(bool isTrue)
    {
        IsDraggingObject = isTrue;
    }

    public void MergeItemDragged(Slot from, Slot to)
    {
        if (from.MergeItem == null)
        {
            return;
        }

        if (!Core_Merge.TutorialManager.IsAllowedToDrag(from, to))
        {
            // The item goes back to its own slot.
            from.MergeItem.SetSlot(from, false);
            return;
        }

        // The track takes priority over any slot under the pointer: the item stays in its slot,
        // which is then locked.
        if (TrackIsHighlighted)
        {
            Core_Track.TrackManager.AddCharacterToTrack(from, true);
            from.MergeItem.SetSlot(from, true);
            
            from.MergeItem.CurrentSlot.Lock(); //locks the slot
        }
        else if (BinIsHighlighted)
        {
            // The item is kept in mi because ForgetSlot runs before it is trashed.
            MergeItem mi = from.MergeItem;

            from.MergeItem.ForgetSlot();
            Core_Merge.CharacterManager.TrashMergeItem(mi);

            Core_Merge.SaveLoad.SaveSlotData();
        }
        else if (from == to || to == null || to.IsLocked || to.IsBox)
        {
            from.MergeItem.SetSlot(from, false);
        }
        else if (!to.IsOccupied)
        {
            from.MergeItem.SetSlot(to, true);
            Core_Merge.SaveLoad.SaveSlotData();
        }
        else if (from.MergeItem.Character.Level != to.MergeItem.Character.Level)
        {
            MergeItem otherMergeItem = to.MergeItem;
            MergeItem thisMergeItem = from.MergeItem;

            // Both items forget their slots before either is reassigned, and then they trade
            // places.
            otherMergeItem.ForgetSlot();
            thisMergeItem.ForgetSlot();

            thisMergeItem.SetSlot(to, true);
            otherMergeItem.SetSlot(from, false);

            Core_Merge.SaveLoad.SaveSlotData();
        }
        else if (to.MergeItem.Character.Level >= Core_Merge.CharacterList.HighestLevel())
        {
            // Two items at or above the highest level are not merged, and the dragged one returns
            // to its start slot.
            from.MergeItem.SetSlot(from, false);
            Core_Merge.InfoBarManager.ShowText("MORE ANIMALS COMING NEXT UPDATE");
        }
        else
        {
            //MERGE TWO ITEMS
            to.MergeItem.LevelUp();

            // The target item has already levelled up, so the dragged item is removed and its slot
            // cleared to free it.
            Core_Merge.CharacterManager.RemoveMergeItem(from.MergeItem);
            from.Empty();

            Core_Merge.SaveLoad.SaveSlotData();
        }
    }
}
