/*
 * Lays out the first SlotsUnlocked slots using one of eleven position lists, covering four to
 * fourteen slots. Without a visible change, it places and shows those slots directly and hides the
 * rest. With a visible change, a coroutine slides the already open slots from the layout for one
 * fewer slot to the new layout, then places and shows the newest slot. Slot transforms are fetched
 * from SlotManager on first use and reused after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlotPositioner : MonoBehaviour
{
    [SerializeField] private List<Vector3> fourSlotPositions;
    [SerializeField] private List<Vector3> fiveSlotPositions;
    [SerializeField] private List<Vector3> sixSlotPositions;
    [SerializeField] private List<Vector3> sevenSlotPositions;
    [SerializeField] private List<Vector3> eightSlotPositions;
    [SerializeField] private List<Vector3> nineSlotPositions;
    [SerializeField] private List<Vector3> tenSlotPositions;
    [SerializeField] private List<Vector3> elevenSlotPositions;
    [SerializeField] private List<Vector3> twelveSlotPositions;
    [SerializeField] private List<Vector3> thirteenSlotPositions;
    [SerializeField] private List<Vector3> fourteenSlotPositions;

    private List<RectTransform> slotList;

    public void ApplySlotStates(bool isVisibleChange)
    {
        if (slotList == null)
        {
            // The list is cached on the first call and reused by later calls.
            slotList = Core_Merge.SlotManager.SlotTransforms();
        }

        List<Vector3> toPositions = PositionsForSlotCount(Core_Merge.UnlockManager.SlotsUnlocked);

        if (!isVisibleChange)
        {
            // This walks a fixed 14 slots, so slotList needs at least 14 entries and toPositions
            // needs one entry per unlocked slot.
            for (int i = 0; i < 14; i++)
            {
                if (i < Core_Merge.UnlockManager.SlotsUnlocked)
                {
                    slotList[i].gameObject.SetActive(true);
                    slotList[i].anchoredPosition = toPositions[i];
                }
                else
                {
                    slotList[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // The animated path starts from the layout for SlotsUnlocked - 1, so it fits a single
            // newly unlocked slot.
            StartCoroutine(SlotChangeRoutine(toPositions));
        }
    }

    private IEnumerator SlotChangeRoutine(List<Vector3> toPositions)
    {
        float lerp = 0;

        List<Vector3> fromPositions = PositionsForSlotCount(Core_Merge.UnlockManager.SlotsUnlocked - 1);

        bool noChange = true;

        // Only positions that both layouts share are compared, and the slide is skipped if none of
        // them differ.
        for(int i = 0; i < fromPositions.Count; i++)
        {
            if(toPositions[i] != fromPositions[i])
            {
                noChange = false;
            }
        }

        if (!noChange)
        {
            while (lerp < 1)
            {
                // A speed of 2 makes the slide last about half a second. lerp can pass 1 on the
                // last frame, and Vector3.Lerp clamps it.
                lerp += Time.deltaTime * 2;

                for (int i = 0; i < fromPositions.Count; i++)
                {
                    slotList[i].anchoredPosition = Vector3.Lerp(fromPositions[i], toPositions[i], lerp);
                }

                yield return null;
            }
        }

        // The newest slot is placed and shown after the others finish moving; for example, going
        // from 5 to 6 slots makes index 5 appear at its entry in sixSlotPositions.
        slotList[Core_Merge.UnlockManager.SlotsUnlocked - 1].anchoredPosition = toPositions[Core_Merge.UnlockManager.SlotsUnlocked - 1];
        slotList[Core_Merge.UnlockManager.SlotsUnlocked - 1].gameObject.SetActive(true);
    }

    public List<Vector3> PositionsForSlotCount(int count)
    {
        switch (count)
        {
            case 4:
                return fourSlotPositions;
            case 5:
                return fiveSlotPositions;
            case 6:
                return sixSlotPositions;
            case 7:
                return sevenSlotPositions;
            case 8:
                return eightSlotPositions;
            case 9:
                return nineSlotPositions;
            case 10:
                return tenSlotPositions;
            case 11:
                return elevenSlotPositions;
            case 12:
                return twelveSlotPositions;
            case 13:
                return thirteenSlotPositions;
            case 14:
                return fourteenSlotPositions;
            // Counts outside 4 to 14 give null.
            default:
                return null;
        }
    }
}
