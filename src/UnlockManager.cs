/*
 * Tracks what the player has unlocked: double speed, the shop button, offline earnings, the number
 * of slots and the highest runner level created. Each change saves the unlocks. Start sets
 * defaults of 4 slots with both buttons hidden, and LoadData may replace them with saved values.
 * The tutorial calls the unlock methods at its stages 6 and 7, and it polls HighestLevelCreated.
 */
using UnityEngine;

public class UnlockManager : MonoBehaviour {

	// INSPECTOR

	[SerializeField]
	private GameObject doubleSpeedObj;
	[SerializeField]
	private GameObject shopBtnObj;

	// GETTERS SETTERS

	public bool HasDoubleSpeed { get; private set; }
	public bool HasShopBtn { get; private set; }
	public bool HasOfflineEarnings { get; private set; }
	public int SlotsUnlocked { get; private set; }
	public int HighestLevelCreated { get; private set; }

	// VARIABLES

	private int firstUnlockLevel = 5;

	// METHODS

	void Start () {
		doubleSpeedObj.SetActive (false);
		shopBtnObj.SetActive (false);
		// With the default of 4 slots, the 10 slot-giving level-ups can bring the count to at most
		// 14.
		SlotsUnlocked = 4;

		Core_Merge.SlotPositioner.ApplySlotStates (false);
	}

	public bool IsNewUnlock (Character c) {
		// Only a level above every level made before counts. Making it refreshes shop locks and
		// saves. Equal or lower levels return false with no side effects.
		if (c.Level > HighestLevelCreated) {
			HighestLevelCreated = c.Level;
			Core_Analytics.AnalyticsManager.UnlockedRunner ();
			Core_Merge.ShopManager.UpdateLockStates ();
			Core_Merge.SaveLoad.SaveUnlocks ();
			return true;
		} else {
			return false;
		}
	}

	public int LevelNeededToUnlock (int level) {
		if (level == 0) {
			return 0;
		}

		// For example, level 1 needs 5 and level 3 needs 7. Level 0 always needs 0.
		return firstUnlockLevel + level - 1;
	}

	public void UnlockSpeedButtonAndOffline () {
		HasDoubleSpeed = true;
		HasOfflineEarnings = true;
		Core_Merge.SaveLoad.SaveUnlocks ();
		doubleSpeedObj.SetActive (true);
	}

	public void UnlockShopButton () {
		HasShopBtn = true;
		shopBtnObj.SetActive (true);
		Core_Merge.SaveLoad.SaveUnlocks ();

		// Sets the free-runner timer to zero when the shop unlocks.
		Core_Merge.ShopVideos.SetTimeToNextFreeRunner (0);
	}

	public void CheckLevelUp (int level) {
		// Only level-ups to levels 1 through 10 add a slot.
		if (level > 0 && level <= 10) {
			AddSlot ();
		}
	}

	private void AddSlot () {
		SlotsUnlocked++;
		Core_Merge.SaveLoad.SaveUnlocks ();
	}

	// CLASS METHODS

	public void LoadData (int highestLevel, bool doubleSpeed, bool shopBtn, int slotCount, bool hasOffline) {
		HasDoubleSpeed = doubleSpeed;
		HasShopBtn = shopBtn;
		HighestLevelCreated = highestLevel;
		HasOfflineEarnings = hasOffline;
		SlotsUnlocked = slotCount;

		doubleSpeedObj.SetActive (HasDoubleSpeed);
		shopBtnObj.SetActive (HasShopBtn);

		// Shop locks and slot layout are refreshed only after every field is restored, because
		// both read these values.
		Core_Merge.ShopManager.UpdateLockStates ();

		Core_Merge.SlotPositioner.ApplySlotStates (false);
	}

}
