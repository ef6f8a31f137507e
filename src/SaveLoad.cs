using System.IO;
using JalveLix;
using SpitfireApi;
using UnityEngine;

// runs after the other scripts' Start, so the unlocks and the shop are set up before the game starts or loads
[DefaultExecutionOrder(100)]
public class SaveLoad : MonoBehaviour
{
    private string dataPath;

    public bool IsANewGame { get; private set; }

    private void Awake()
    {
        // the file names are added straight onto this, inside the save folder
        dataPath = Application.persistentDataPath + "/";
        if (File.Exists(dataPath + "CharactersBought_v1.txt"))
        {
            IsANewGame = false;
        }
        else
        {
            IsANewGame = true;
        }
    }

    private void Start()
    {
        // the player hub follows the game's login for its terms and data requests
        SelnoDex.Init(Spitfire.Instance.QueueExecutor);

        if (IsANewGame)
        {
            Core_Merge.TutorialManager.LoadTutorial(true);
        }
        else
        {
            LoadGame();
        }
    }

    // used for the menu scene to check if there is save data or not in the first place
    public bool CanLoad()
    {
        return (File.Exists(dataPath + "CharactersBought_v1.txt"));
    }

    // save all the data for a game
    public void SaveGame()
    {
        SaveCurrency();
        SaveCharactersBought();
        SaveSlotData();
        SaveTrackData();
        SavePowerUps();
        SaveUnlocks();
        SaveOfflineEarnings();
        SaveTutorial();
    }

    // save the currency amount
    public void SaveCurrency()
    {
        // create data
        CurrencySaveData data = new CurrencySaveData();
        data.currency = Core_Merge.PlayerCurrency.CurrencyAsString();

        // convert to json
        string jsonStr = JsonUtility.ToJson(data);

        // change into its path to save
        using (StreamWriter sw = new StreamWriter(dataPath + "Currency_v1.txt"))
        {
            sw.WriteLine(jsonStr);
        }
    }

    // save the number of characters bought
    public void SaveCharactersBought()
    {
        // create data
        CharactersBoughtSaveData data = new CharactersBoughtSaveData();
        data.count = Core_Merge.ShopValues.CharactersBought;

        // convert to json
        string jsonStr = JsonUtility.ToJson(data);

        // change into its path to save
        using (StreamWriter sw = new StreamWriter(dataPath + "CharactersBought_v1.txt"))
        {
            sw.WriteLine(jsonStr);
        }
    }

    // save the slot data and the xp
    public void SaveSlotData()
    {
        // create data
        SlotSaveData data = new SlotSaveData();
        data.lvl = Core_Merge.SlotManager.CharactersInEachSlot();
        data.isBox = Core_Merge.SlotManager.BoxesInEachSlot();
        data.xp = Core_Merge.XPManager.XP;

        // convert to json
        string jsonStr = JsonUtility.ToJson(data);

        // change into its path to save
        using (StreamWriter sw = new StreamWriter(dataPath + "SlotData_v1.txt"))
        {
            sw.WriteLine(jsonStr);
        }
    }

    // save the track data
    public void SaveTrackData()
    {
        // create data
        TrackSaveData data = new TrackSaveData();
        data.slot = Core_Track.TrackManager.SlotsOnTrack();

        // convert to json
        string jsonStr = JsonUtility.ToJson(data);

        // change into its path to save
        using (StreamWriter sw = new StreamWriter(dataPath + "TrackData_v1.txt"))
        {
            sw.WriteLine(jsonStr);
        }
    }

    // save the power up information
    public void SavePowerUps()
    {
        // create data
        PowerUpsSaveData data = new PowerUpsSaveData();
        data.speedTimeRemaining = Core_Merge.PowerUps.DoubleSpeedTimeRemaining;
        data.timeNextFreeRunnerOffer = Core_Merge.ShopVideos.TimeToNextFreeRunner.ToString();

        // convert to json   
        string jsonStr = JsonUtility.ToJson(data);

        // change into its path to save
        using (StreamWriter sw = new StreamWriter(dataPath + "PowerUpData_v1.txt"))
        {
            sw.WriteLine(jsonStr);
        }
    }

    // save the unlock information
    public void SaveUnlocks()
    {
        // create data
        UnlockSaveData data = new UnlockSaveData();
        data.highestLevelUnlocked = Core_Merge.UnlockManager.HighestLevelCreated;
        data.doubleSpeed = Core_Merge.UnlockManager.HasDoubleSpeed;
        data.shopBtn = Core_Merge.UnlockManager.HasShopBtn;
        data.slotCount = Core_Merge.UnlockManager.SlotsUnlocked;
        data.offlineEarnings = Core_Merge.UnlockManager.HasOfflineEarnings;

        // convert to json
        string jsonStr = JsonUtility.ToJson(data);

        // change into its path to save
        using (StreamWriter sw = new StreamWriter(dataPath + "UnlockData_v1.txt"))
        {
            sw.WriteLine(jsonStr);
        }
    }

    public void SaveOfflineEarnings()
    {
        // create data
        OfflineEarningsSaveData data = new OfflineEarningsSaveData();
        data.revPerSecond = Core_Merge.PlayerCurrency.RevPerSecondAsString();
        data.timestamp = System.DateTime.Now.ToString();

        // convert to json
        string jsonStr = JsonUtility.ToJson(data);

        // change into its path to save
        using (StreamWriter sw = new StreamWriter(dataPath + "OfflineEarnings_v1.txt"))
        {
            sw.WriteLine(jsonStr);
        }
    }

    public void SaveTutorial()
    {
        // create data
        TutorialSaveDate data = new TutorialSaveDate();
        data.tutorialStage = Core_Merge.TutorialManager.Stage;

        // convert to json
        string jsonStr = JsonUtility.ToJson(data);

        // change into its path to save
        using (StreamWriter sw = new StreamWriter(dataPath + "Tutorial_v1.txt"))
        {
            sw.WriteLine(jsonStr);
        }
    }

    // Load all the information for the game 
    public void LoadGame()
    {
        // get the information
        string dataAsJson = File.ReadAllText(dataPath + "UnlockData_v1.txt");
        UnlockSaveData unlockSaveData = JsonUtility.FromJson<UnlockSaveData>(dataAsJson);
        Core_Merge.UnlockManager.LoadData(unlockSaveData.highestLevelUnlocked, unlockSaveData.doubleSpeed, unlockSaveData.shopBtn, unlockSaveData.slotCount, unlockSaveData.offlineEarnings);

        // earnings
        LoadOfflineEarnings();

        // get the information
        dataAsJson = File.ReadAllText(dataPath + "CharactersBought_v1.txt");
        CharactersBoughtSaveData charactersBoughtSaveData = JsonUtility.FromJson<CharactersBoughtSaveData>(dataAsJson);
        Core_Merge.ShopValues.LoadCharactersBought(charactersBoughtSaveData.count);

        // get the information
        dataAsJson = File.ReadAllText(dataPath + "SlotData_v1.txt");
        SlotSaveData slotSaveData = JsonUtility.FromJson<SlotSaveData>(dataAsJson);
        Core_Merge.XPManager.LoadXP(slotSaveData.xp);
        Core_Merge.SlotManager.LoadSlotData(slotSaveData.lvl, slotSaveData.isBox);

        // get the information
        dataAsJson = File.ReadAllText(dataPath + "TrackData_v1.txt");
        TrackSaveData trackSaveData = JsonUtility.FromJson<TrackSaveData>(dataAsJson);
        Core_Merge.SlotManager.LoadTrackData(trackSaveData.slot);

        // get the information
        dataAsJson = File.ReadAllText(dataPath + "Currency_v1.txt");
        CurrencySaveData currencySaveData = JsonUtility.FromJson<CurrencySaveData>(dataAsJson);
        Core_Merge.PlayerCurrency.LoadData(currencySaveData.currency);

        // get the information
        dataAsJson = File.ReadAllText(dataPath + "PowerUpData_v1.txt");
        PowerUpsSaveData powerUpsSaveData = JsonUtility.FromJson<PowerUpsSaveData>(dataAsJson);
        Core_Merge.PowerUps.LoadDoubleSpeed(powerUpsSaveData.speedTimeRemaining);
        Core_Merge.ShopVideos.SetTimeToNextFreeRunner(powerUpsSaveData.timeNextFreeRunnerOffer);

        // get the information
        dataAsJson = File.ReadAllText(dataPath + "Tutorial_v1.txt");
        TutorialSaveDate tutorialSaveData = JsonUtility.FromJson<TutorialSaveDate>(dataAsJson);
        Core_Merge.TutorialManager.LoadData(tutorialSaveData.tutorialStage);

        Core_Merge.ShopManager.UpdatePrices();
        Core_Merge.ShopManager.UpdateLockStates();
    }

    // It is its own function, because the earnings is actually awarded at the beginning of the game, while it looks like it is awarded at the end when the box pops up
    public void LoadOfflineEarnings()
    {
        // get the information
        string dataAsJson = File.ReadAllText(dataPath + "OfflineEarnings_v1.txt");
        OfflineEarningsSaveData offlineEarningsSaveData = JsonUtility.FromJson<OfflineEarningsSaveData>(dataAsJson);
        Core_Merge.OfflineEarningsManager.AwardOfflineEarnings(offlineEarningsSaveData.revPerSecond, offlineEarningsSaveData.timestamp);
    }
}
