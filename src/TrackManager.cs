/*
 * Keeps the runners on the track, one TrackItem for each Slot. Adding a runner spawns its
 * TrackItem and adds its level-scaled revenue per second, and removing it takes away the same
 * amount at the current multiplier. Each lap crossing spawns a floating label and pays out money.
 * Update points the tutorial finger once the track has been empty for more than 10 seconds.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

public class TrackManager : MonoBehaviour {

	// INSPECTOR

	[SerializeField]
	private GameObject trackItemPrefab;
	[SerializeField]
	private GameObject revenueFloaterPrefab;
	[SerializeField]
	Vector3 revenueFloaterPosition;

	// VARIABLES

	private Canvas canvas;
	private float timeToPrompt = 0;
	private bool showingPrompt;
	/// <summary>
	/// Dictionary.Add throws if a slot is added twice, so each slot can hold at most one runner.
	/// </summary>
	private Dictionary<Slot, TrackItem> trackCharacters = new Dictionary<Slot, TrackItem> ();

	// METHODS

	private void Start () {
		canvas = Core_Merge.UIManager.MainCanvas;
	}

	public void AddCharacterToTrack (Slot slot, bool doSave) {
		TrackItem newTrackItem = Instantiate (trackItemPrefab).GetComponent<TrackItem> ();
		Character c = slot.MergeItem.Character;
		newTrackItem.Setup (c);
		trackCharacters.Add (slot, newTrackItem);

		// The float multiplier is scaled by 100 and truncated to a BigInteger, then divided back.
		// For example, 50 revenue at a multiple of 1.21 gives 50 * 121 / 100 = 60, with the
		// fraction dropped.
		BigInteger value = BigInteger.Multiply(c.RevenuePerSecond, new BigInteger (Core_Merge.XPManager.RevenueMultiple () * 100));
		value = BigInteger.Divide(value, 100);

		Core_Merge.PlayerCurrency.AddToRevenuePerSecond (value);

		// Only adding can skip the save. Removing always saves.
		if (doSave) {
			Core_Merge.SaveLoad.SaveTrackData ();
		}
	}

	public void RemoveCharacterFromTrack (Slot slot) {
		foreach (KeyValuePair<Slot, TrackItem> pair in trackCharacters) {
			if (pair.Key == slot) {

				BigInteger value = BigInteger.Multiply(slot.MergeItem.Character.RevenuePerSecond , new BigInteger (Core_Merge.XPManager.RevenueMultiple () * 100));
				value = BigInteger.Divide(value, 100);

				Core_Merge.PlayerCurrency.SubtractFromRevenuePerSecond (value);
				Destroy (pair.Value.gameObject);
				// The dictionary changes while it is being enumerated, so the break right after is
				// needed. Without it the next iteration would throw.
				trackCharacters.Remove (pair.Key);
				Core_Merge.SaveLoad.SaveTrackData ();
				break;
			}
		}
	}

	public void ChangeRunnerSpeeds () {
		foreach (KeyValuePair<Slot, TrackItem> pair in trackCharacters) {
			pair.Value.ChangeSpeed ();
		}
	}

	public void RunnerCrossesLine (Character character) {
		GameObject newRevenueFloater = Instantiate (revenueFloaterPrefab);
		Core_Audio.SFX.CrossLine ();
		newRevenueFloater.transform.SetParent (Core_Merge.UIManager.ForegroundCanvas.transform);
		newRevenueFloater.transform.localPosition = revenueFloaterPosition;
		newRevenueFloater.transform.localScale = Vector3.one;
		// Moving the floater to first sibling draws it behind the other children of the foreground
		// canvas.
		newRevenueFloater.transform.SetAsFirstSibling ();

		BigInteger value = BigInteger.Multiply (character.Revenue , new BigInteger (Core_Merge.XPManager.RevenueMultiple () * 100));
		value = BigInteger.Divide (value, 100);
		// The label shows the same scaled value that is paid, formatted by NumberConverter.
		newRevenueFloater.GetComponent<RevenueFloater> ().Setup (NumberConverter.Convert(value));
		Core_Merge.PlayerCurrency.AddMoney (value);

	}

	/// <summary>
	/// Returns the slot numbers of the runners now on the track, in the dictionary's order.
	/// </summary>
	public List<int> SlotsOnTrack () {
		List<int> values = new List<int> ();
		foreach (KeyValuePair<Slot, TrackItem> pair in trackCharacters) {
			values.Add (pair.Key.SlotNumber);
		}
		return values;
	}

	public void RandomiseTrackPositions () {
		foreach (KeyValuePair<Slot, TrackItem> t in trackCharacters) {
			t.Value.RandomisePosition ();
		}
	}

	private void Update () {
		// The timer runs only while the track is empty and the tutorial is not blocking input. Any
		// other frame hides the prompt and resets the timer.
		if (trackCharacters.Count < 1 && !Core_Merge.TutorialManager.WaitForTutorial) {
			timeToPrompt = timeToPrompt + Time.deltaTime;

			// showingPrompt stops ShowPrompt from being called again every frame after the 10
			// seconds pass.
			if (timeToPrompt > 10 && !showingPrompt) {
				showingPrompt = true;
				Core_Merge.TutorialManager.ShowPrompt ();
			}
		} else {
			Core_Merge.TutorialManager.HidePrompt ();
			showingPrompt = false;
			timeToPrompt = 0;
		}
	}

}
