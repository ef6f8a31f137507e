/*
 * Tracks the merge items on the board: adding one sets it up with the Character at that list index
 * and its slot, removing one destroys its object, and trashing one sells its level first.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    private List<MergeItem> activeCharacters = new List<MergeItem>();

    public void AddCharacter(GameObject obj, int level, Slot slot)
    {
        MergeItem mergeItem = obj.GetComponent<MergeItem>();
        activeCharacters.Add(mergeItem);
        mergeItem.Setup(Core_Merge.CharacterList.CharacterOfLevel(level), slot);
    }

    public void RemoveMergeItem(MergeItem mergeItem)
    {
        activeCharacters.Remove(mergeItem);
        Destroy(mergeItem.gameObject);
    }

    public void TrashMergeItem(MergeItem mergeItem)
    {
        Core_Merge.ShopValues.SellCharacter(mergeItem.Character.Level);
        RemoveMergeItem(mergeItem);
    }
}
