/*
 * Owns the ordered list of board slots and answers queries over it: the first free visible slot,
 * the visible slot with the highest level, and the transforms used for layout.
 * CharactersInEachSlot and BoxesInEachSlot turn the board into parallel lists in slot order for
 * saving. LoadSlotData and LoadTrackData rebuild the board from such lists. HighlightedSlot holds
 * the slot under the pointer, which Slot events set and which is read when a drag ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotManager : MonoBehaviour
{
    [SerializeField] private List<Slot> slotList;

    public Slot HighlightedSlot { get; private set; }

    public void SetHighlightedSlot(Slot slot)
    {
        HighlightedSlot = slot;
    }

    public Slot GetEmptySlot()
    {
        // This scans in list order and skips hidden slots, returning null when none is free.
        foreach (Slot slot in slotList)
        {
            if (!slot.IsOccupied && slot.gameObject.activeSelf)
            {
                return slot;
            }
        }

        return null;
    }

    public Slot GetHighestLevelSlot()
    {
        // Starting at -1 lets a level-0 item be picked. Ties keep the earlier slot, and null means
        // no visible slot holds an item.
        int highestLevel = -1;

        Slot slot = null;

        foreach (Slot s in slotList)
        {
            if (s.IsOccupied && s.gameObject.activeSelf && s.MergeItem.Character.Level > highestLevel)
            {
                highestLevel = s.MergeItem.Character.Level;

                slot = s;
            }
        }

        return slot;
    }

    public bool IsEmptySlot()
    {
        foreach (Slot slot in slotList)
        {
            if (!slot.IsOccupied && slot.gameObject.activeSelf)
            {
                return true;
            }
        }

        return false;
    }

    public void ChangeCharacterSlot(MergeItem character, Slot newSlot)
    {
        // The item must already have a CurrentSlot, which is emptied before the item is set on the
        // new slot.
        character.CurrentSlot.Empty();
        newSlot.SetMergeItem(character);
    }

    public List<int> CharactersInEachSlot()
    {
        List<int> cList = new List<int>();

        for (int i = 0; i < slotList.Count; i++)
        {
            if (slotList[i].MergeItem != null)
            {
                cList.Add(slotList[i].MergeItem.Character.Level);
            }
            else
            {
                // -1 marks an empty slot, which matches the check in LoadSlotData.
                cList.Add(-1);
            }
        }

        return cList;
    }

    public List<bool> BoxesInEachSlot()
    {
        List<bool> bList = new List<bool>();

        for (int i = 0; i < slotList.Count; i++)
        {
            bList.Add(slotList[i].IsBox);
        }

        return bList;
    }

    public void LoadSlotData(List<int> cList, List<bool> boxList)
    {
        // cList and boxList are indexed by slot position, so both need at least slotList.Count
        // entries.
        for (int i = 0; i < slotList.Count; i++)
        {
            if (cList[i] >= 0)
            {
                Core_Merge.Spawner.SpawnMergeItem(slotList[i], cList[i], boxList[i]);
            }
        }
    }

    public void LoadTrackData(List<int> slotsOnTrack)
    {
        for (int i = 0; i < slotsOnTrack.Count; i++)
        {
            // Slots are matched by SlotNumber rather than list position, and each matching slot is
            // added to the track and locked.
            foreach (Slot slot in slotList)
            {
                if (slot.SlotNumber == slotsOnTrack[i])
                {
                    Core_Track.TrackManager.AddCharacterToTrack(slot, false);
                    slot.Lock();
                }
            }
        }

        // Track positions are randomised once, after all saved slots are back on the track.
        Core_Track.TrackManager.RandomiseTrackPositions();
    }

    public List<RectTransform> SlotTransforms()
    {
        List<RectTransform> rtList = new List<RectTransform>();

        for (int i = 0; i < slotList.Count; i++)
        {
            rtList.Add(slotList[i].GetComponent<RectTransform>());
        }

        return rtList;
    }
}
