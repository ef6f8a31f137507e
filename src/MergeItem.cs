/*
 * A merge piece on the board: it holds a Character and the Slot it sits in, and it keeps itself
 * and that slot linked both ways. Setup places it and then saves the slot data. LevelUp swaps in
 * the next level's Character, plays a sound, may show a new-animal popup, awards that level's XP
 * and plays the merge clip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MergeItem : MonoBehaviour
{
    [SerializeField] private Image characterImage = null;
    [SerializeField] private GameObject lockedObject = null;
    [SerializeField] private Animation anim = null;
    [SerializeField] private AnimationClip merge;
    [SerializeField] private AnimationClip unbox;
    [SerializeField] private Image leftMergeSprite = null;
    [SerializeField] private Image rightMergeSprite = null;

    public Slot CurrentSlot { get; private set; }
    public Character Character { get; private set; }

    /// <summary>
    /// Places the item with a warp move, so it appears centered in the slot at once, and then saves
    /// the slot data.
    /// </summary>
    public void Setup(Character character, Slot startSlot)
    {
        Character = character;
        characterImage.sprite = Character.MergeSprite;
        SetSlot(startSlot, true);

        Core_Merge.SaveLoad.SaveSlotData();
    }

    /// <summary>
    /// Calls Empty on the old slot before dropping its own reference, so the slot does not keep
    /// pointing at an item that has left.
    /// </summary>
    public void ForgetSlot()
    {
        if (CurrentSlot != null)
        {
            CurrentSlot.Empty();
            CurrentSlot = null;
        }
    }

    public void SetSlot(Slot slot, bool doWarpMove)
    {
        // Relinking happens only when the slot changes; moving to the same slot still reparents
        // the item and recenters it.
        if (CurrentSlot != slot || CurrentSlot == null)
        {
            ForgetSlot();
            CurrentSlot = slot;
            slot.SetMergeItem(this);
        }

        transform.SetParent(slot.transform);
        transform.localScale = Vector3.one;

        // A coroutine cannot be started on an inactive object, so an inactive item is snapped to
        // the center instead of moved smoothly.
        if (doWarpMove ||!gameObject.activeSelf)
        {
            // this is if you are first putting it in the slot
            transform.localPosition = Vector3.zero;
        }
        else
        {
            StartCoroutine(LerpMove());
        }
    }

    private IEnumerator LerpMove()
    {
        Vector3 startPos = transform.localPosition;
        float i = 0;
        while (i < 1)
        {
            // A speed of 5 makes the move take about 0.2 seconds; the last step can push i past 1,
            // and Vector3.Lerp clamps it, so the item ends exactly at the center.
            i += Time.deltaTime * 5;
            transform.localPosition = Vector3.Lerp(startPos, Vector3.zero, i);
            yield return null;
        }
    }

    public void LevelUp()
    {
        // change the sprite of the thing that is disadvantaged while animating
        leftMergeSprite.sprite = Character.MergeSprite;
        rightMergeSprite.sprite = Character.MergeSprite;
        // This runs after the side sprites take the current sprite, so they keep the pre-merge
        // look. NextCharacter returns null past the end of the list, so the lines below expect an
        // item that is not at the last level.
        Character = Core_Merge.CharacterList.NextCharacter(Character.Level);
        
        if (Core_Merge.UnlockManager.IsNewUnlock(Character))
        {
            Core_Audio.SFX.NewMerge();
            Core_Merge.UIManager.ShowNewAnimalPopup(Character);
        }
        else
        {
            Core_Audio.SFX.Merge();
        }
        characterImage.sprite = Character.MergeSprite;
        // change the xp to reflect the upgrade
        Core_Merge.XPManager.AddXP(Character.XP, transform);

        anim.clip = merge;
        anim.Play();
    }

    public void UnboxAnimation()
    {
        anim.clip = unbox;
        anim.Play();
    }

    public void MakeTransparent(bool isTransparent)
    {
        if (isTransparent)
        {
            // Sets the color to white at 40% alpha, which also replaces any tint the image had.
            characterImage.color = new Color(1, 1, 1, .4f);
        }
        else
        {
            characterImage.color = new Color(1, 1, 1, 1);
        }
    }

    public void ShowLockedButton(bool isShown)
    {
        lockedObject.SetActive(isShown);
    }

    public void ComeOutOfBox()
    {
        gameObject.SetActive(true);
        UnboxAnimation();
    }
}
