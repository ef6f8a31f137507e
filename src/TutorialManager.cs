/*
 * Runs the tutorial as stages 0 to 8. Each stage places the pointer, sets the one TutorialTag that
 * may act, and sets WaitForTutorial. Input scripts ask IsAllowedToUse or IsAllowedToDrag. A
 * matching action advances the stage, saves, and applies the next stage right away. Stages 4 and 6
 * advance on their own through coroutines that poll money and the highest runner level. From stage
 * 8 on, input is free.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	// INSPECTOR

	[SerializeField]
	private TutorialPointer finger;
	[SerializeField]
	private Transform mainBuyButton;
	[SerializeField]
	private Transform shopButton;
	[SerializeField]
	private Transform track;
	[SerializeField]
	private Transform slot0;
	[SerializeField]
	private Transform slot1;

	// GETTERS SETTERS

	public bool WaitForTutorial { get; private set; }
	public int Stage { get; private set; }

	// VARIABLES

	private TutorialTag allowedTag;

	// METHODS

	public void LoadTutorial (bool isNewGame) {
		// A new game starts at stage 0. A loaded game keeps the Stage set by LoadData and hides
		// the finger first, and the stage it is applied to may then show it again.
		if (isNewGame) {
			Stage = 0;
		} else {
			finger.Hide ();
		}
		TutorialState ();
	}

	/// <summary>
	/// Stage holds one value, so at most one of these blocks runs.
	/// </summary>
	private void TutorialState () {
		if (Stage == 0) {
			finger.Show ();
			finger.PositionStatic (mainBuyButton);
			allowedTag = TutorialTag.MainBuyButton;
			WaitForTutorial = true;
		}

		if (Stage == 1) {
			finger.Show ();
			finger.PositionStatic (mainBuyButton);
			allowedTag = TutorialTag.MainBuyButton;
			WaitForTutorial = true;
		}

		if (Stage == 2) {
			finger.Show ();
			finger.PositionsDrag (slot1, slot0);
			allowedTag = TutorialTag.Drag2To1;
			WaitForTutorial = true;
		}

		if (Stage == 3) {
			finger.Show ();
			finger.PositionsDrag (slot0, track);
			allowedTag = TutorialTag.Drag1ToTrack;
			WaitForTutorial = true;
		}

		if (Stage == 4) {
			finger.Hide ();
			// nothing is tagged Any, so no tap or drag passes while the money comes in
			allowedTag = TutorialTag.Any;
			// Stage 4 waits until Money reaches 10.
			StartCoroutine (WaitForRevenue ());
			WaitForTutorial = true;
		}

		if (Stage == 5) {
			finger.Show ();
			finger.PositionStatic (slot0);
			allowedTag = TutorialTag.Unlock1;
			WaitForTutorial = true;
		}

		if (Stage == 6) {
			finger.Hide ();
			// Stage 6 frees input while it waits for a level-5 runner to be created.
			WaitForTutorial = false;
			Core_Merge.UnlockManager.UnlockSpeedButtonAndOffline ();
			StartCoroutine (WaitForLevelFive ());
		}

		if (Stage == 7) {
			Core_Merge.UnlockManager.UnlockShopButton ();
			finger.Show ();
			finger.PositionStatic (shopButton);
			WaitForTutorial = true;
			allowedTag = TutorialTag.ShopOpenButton;
		}

		if (Stage >= 8) {
			WaitForTutorial = false;
			finger.Hide ();
		}
	}

	/// <summary>
	/// Apart from returning true, each call with the allowed tag advances one stage, so the caller
	/// must ask once per real action.
	/// </summary>
	public bool IsAllowedToUse (TutorialTag thisItem) {
		if (!WaitForTutorial) {
			return true;
		}

		if (thisItem == allowedTag) {
			AdvanceTutorial ();
			return true;
		}

		// In stage 4 the buy button is refused with a money message instead of the tutorial
		// message.
		if (Stage == 4 && thisItem == TutorialTag.MainBuyButton) {
			Core_Merge.InfoBarManager.ShowText ("NOT ENOUGH MONEY");
			return false;
		}

		Core_Merge.InfoBarManager.ShowText ("COMPLETE THE TUTORIAL");
		return false;
	}

	public bool IsAllowedToDrag (Slot from, Slot to) {
		Debug.Log ("g");
		if (!WaitForTutorial) {
			return true;
		}

		// In the Drag2To1 stage only a drag from slot 1 to slot 0 passes. A null end falls through
		// to the refusal at the end.
		if (allowedTag == TutorialTag.Drag2To1 && from != null && to != null) {
			if (from.SlotNumber == 1 && to.SlotNumber == 0) {
				AdvanceTutorial ();
				return true;
			} else {
				Core_Merge.InfoBarManager.ShowText ("COMPLETE THE TUTORIAL");
				return false;
			}
		}

		// In the Drag1ToTrack stage only slot 0 dropped while the track is highlighted passes, and
		// the target slot is not checked.
		if (allowedTag == TutorialTag.Drag1ToTrack && from != null && Core_Merge.SlotDecisions.TrackIsHighlighted) {
			if (from.SlotNumber == 0) {
				AdvanceTutorial ();
				return true;
			} else {
				Core_Merge.InfoBarManager.ShowText ("COMPLETE THE TUTORIAL");
				return false;
			}
		}

		Core_Merge.InfoBarManager.ShowText ("COMPLETE THE TUTORIAL");
		return false;
	}

	private void AdvanceTutorial () {
		Core_Analytics.AnalyticsManager.TutorialStageComplete ();
		// Stage goes up before saving, so the new stage is the one saved. Reaching stage 1 saves
		// the whole game, and every later step saves only the tutorial.
		Stage++;
		if (Stage == 1) {
			Core_Merge.SaveLoad.SaveGame ();
		} else {
			Core_Merge.SaveLoad.SaveTutorial ();
		}
		TutorialState ();
	}

	private IEnumerator WaitForRevenue () {
		while (Core_Merge.PlayerCurrency.Money < 10) {
			// Checks once a frame.
			yield return null;
		}
		AdvanceTutorial ();
	}

	private IEnumerator WaitForLevelFive () {
		while (Core_Merge.UnlockManager.HighestLevelCreated < 5) {
			yield return null;
		}
		AdvanceTutorial ();
	}

	// CLASS METHODS

	public void LoadData (int stage) {
		Stage = stage;
		// Applies the stage through the same path as a loaded game.
		Core_Merge.TutorialManager.LoadTutorial (false);
	}

	public void ShowPrompt () {
		Slot highestLevelSlot = Core_Merge.SlotManager.GetHighestLevelSlot ();

		// With no slot to point from, the prompt does nothing.
		if (highestLevelSlot != null) {
			finger.Show ();
			finger.PositionsDrag(highestLevelSlot.transform, track);
		}
	}

	public void HidePrompt () {
		// TrackManager calls this every frame, so the check keeps it from hiding the finger during
		// an active tutorial step.
		if (!WaitForTutorial) {
			finger.Hide ();
		}
	}

}
