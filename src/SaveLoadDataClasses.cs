/*
 * Serializable records that SaveLoad converts to and from JSON with JsonUtility, one per save
 * file; money and times are kept as strings because JsonUtility cannot store BigInteger or
 * DateTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CurrencySaveData
{
    public string currency;
}

[Serializable]
public class CharactersBoughtSaveData
{
    public List<int> count;
}

[Serializable]
public class SlotSaveData
{
    public List<int> lvl;
    public List<bool> isBox;
    public int xp;
}

[Serializable]
public class TrackSaveData
{
    public List<int> slot;
}

[Serializable]
public class PowerUpsSaveData
{
    public float speedTimeRemaining;
    public string timeNextFreeRunnerOffer;
}

[Serializable]
public class UnlockSaveData
{
    public bool doubleSpeed;
    public bool shopBtn;
    public int highestLevelUnlocked;
    public int slotCount;
    public bool offlineEarnings;
}

[Serializable]
public class OfflineEarningsSaveData
{
    /// <summary>
    /// Written with DateTime.ToString and read back with DateTime.Parse, both of which use the
    /// current culture.
    /// </summary>
    public string revPerSecond;
    public string timestamp;
}

[Serializable]
public class TutorialSaveDate
{
    public int tutorialStage;
}
