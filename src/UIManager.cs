/*
 * Holds the two canvases that other scripts parent to, and drives two popups. The new-animal popup
 * shows the previous level's sprite on both sides and the new one in the centre, and its close
 * button appears only after two seconds. The level-up popup shows the level reached and a
 * slot-reward note. Closing the level-up popup applies the slot states again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	// INSPECTOR

	[SerializeField]
	private Canvas mainCanvas;
	public Canvas MainCanvas { get { return mainCanvas; } }
	[SerializeField]
	private Canvas foregroundCanvas;
	public Canvas ForegroundCanvas { get { return foregroundCanvas; } }

	[SerializeField]
	private GameObject newAnimalPopup;
	[SerializeField]
	private Image characterLeftImage;
	[SerializeField]
	private Image characterRightImage;
	[SerializeField]
	private Image characterCenterImage;
	[SerializeField]
	private Text characterName;
	[SerializeField]
	private GameObject closeAnimalPopupObject;
	[SerializeField]
	private GameObject levelUpPopup;
	[SerializeField]
	private Text newLevelText;
	[SerializeField]
	private GameObject slotRewardTextOject;

	// CLASS METHODS

	public void ShowNewAnimalPopup (Character character) {
		// Looks up the character one level below. For example, a level 3 character shows level 2
		// sprites on both sides.
		characterLeftImage.sprite = Core_Merge.CharacterList.CharacterOfLevel (character.Level-1).MergeSprite;
		characterRightImage.sprite = characterLeftImage.sprite;
		characterCenterImage.sprite = character.MergeSprite;
		characterName.text = character.Name;

		newAnimalPopup.SetActive (true);
		// The close control stays hidden until the coroutine turns it back on, so the popup cannot
		// be dismissed at once.
		closeAnimalPopupObject.SetActive (false);
		StartCoroutine (WaitToDismissAnimalPopup ());
	}

	private IEnumerator WaitToDismissAnimalPopup () {
		yield return new WaitForSeconds (2f);
		closeAnimalPopupObject.SetActive (true);
	}

	public void CloseNewAnimalPopup () {
		newAnimalPopup.SetActive (false);
	}

	public void ShowLevelUpPopup () {
		Core_Audio.SFX.LevelUp ();
		levelUpPopup.SetActive (true);
		// CurrentLevel counts from zero and has already been raised by XPManager, so adding one
		// matches the number shown on the XP bar.
		newLevelText.text = (Core_Merge.XPManager.CurrentLevel + 1).ToString ();

		// Uses the same upper bound of 10 as UnlockManager.CheckLevelUp, which adds a slot on
		// those level-ups.
		if (Core_Merge.XPManager.CurrentLevel <= 10) {
			slotRewardTextOject.SetActive (true);
		} else {
			slotRewardTextOject.SetActive (false);
		}
	}

	public void CloseLevelUpPopup () {
		levelUpPopup.SetActive (false);
		// Slot states are applied with true here, while UnlockManager applies them with false at
		// start and load.
		Core_Merge.SlotPositioner.ApplySlotStates (true);
	}

}
