/*
 * Keeps the total XP and a level that counts from zero, checked against XPData totals. It sizes a
 * fill bar to the progress within the current level. Adding XP sends a trail that refreshes the
 * bar when it arrives. A level-up raises the level and, after a one-second delay, shows the popup,
 * updates revenue and unlocks slots. RevenueMultiple raises 1.1 to the power of the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XPManager : MonoBehaviour {

	// INSPECTOR

	[SerializeField]
	private Text levelNumber;
	[SerializeField]
	private RectTransform fillWidth;
	[SerializeField]
	private Transform trailEnd;
	[SerializeField]
	private GameObject xPTrailPrefab;
	[SerializeField]
	private XPData xpData;

	// GETTERS SETTERS

	public int CurrentLevel { get; private set; }

	// VARIABLES

	private float widthMultiplier;
	public int XP;

	// METHODS

	private void Awake () {
		// The fill's width at Awake is taken as the width of a full bar.
		widthMultiplier = fillWidth.sizeDelta.x;
		XP = 0;
		UpdateBar ();
		levelNumber.text = (CurrentLevel+1).ToString ();
	}

	public void AddXP (int amount, Transform newCharacterTransform) {
		XP += amount;
		XPTrail newXPTrail = Instantiate(xPTrailPrefab).GetComponent<XPTrail> ();
		newXPTrail.Setup (newCharacterTransform, trailEnd);

		// One call raises at most one level. Any extra XP waits for the next AddXP.
		if (XP >= xpData.XPToNextLevel (CurrentLevel)) {
			LevelUp (false);
		}
	}

	public void UpdateBar () {
		// For example, a level that starts at 10 and ends at 30, with 15 XP, fills (15 - 10) / 20
		// = 0.25 of the bar.
		int levelXPSpan = xpData.XPToNextLevel (CurrentLevel) - xpData.XPAtStartOfLevel (CurrentLevel);
		int currentXP = XP - xpData.XPAtStartOfLevel (CurrentLevel);
		float percentageOfLevel = (float)currentXP / levelXPSpan;

		fillWidth.sizeDelta = new Vector2 (percentageOfLevel * widthMultiplier, fillWidth.sizeDelta.y);
	}

	private void LevelUp (bool isLoad) {
		CurrentLevel++;
		levelNumber.text = (CurrentLevel+1).ToString ();

		// A level-up while loading skips analytics and the popup.
		if (!isLoad) {
			Core_Analytics.AnalyticsManager.ReachLevel ();
			StartCoroutine (WaitForAnimalsToMerge ());
		}
	}

	// ALLOW UI TO MERGE
	private IEnumerator WaitForAnimalsToMerge () {
		yield return new WaitForSeconds (1f);
		Core_Merge.UIManager.ShowLevelUpPopup ();

		// UPDATES THE REVENUE AMOUNT ON LEVEL UP
		Core_Merge.PlayerCurrency.LevelUpRPSChange ();

		// UNLOCKS NEW SLOTS
		Core_Merge.UnlockManager.CheckLevelUp (CurrentLevel);
	}

	// CLASS METHODS

	public void LoadXP (int xp) {
		XP = xp;

		// Levels up silently until the saved XP fits below the next total, then draws the bar
		// once.
		while (XP >= xpData.XPToNextLevel (CurrentLevel)) {
			LevelUp (true);
		}

		UpdateBar ();
	}

	public float RevenueMultiple () {
		if (CurrentLevel == 0) {
			return 1f;
		}

		// For example, level 2 gives 1.1 squared, which is 1.21.
		return Mathf.Pow (1.1f, CurrentLevel);
	}
}
