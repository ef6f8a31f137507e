/*
 * Gives the merge game one place to reach its managers: Awake finds one scene instance of each
 * type and stores it in a static field, so any script can call Core_Merge.Name. Unity runs every
 * active object's Awake before any Start, so calls made from Start or later see these fields
 * filled. A call from another script's Awake may find them null, because the order of Awake
 * between objects is not fixed.
 */
using UnityEngine;

public class Core_Merge : MonoBehaviour
{
    /// <summary>
    /// Static fields outlive the scene, so after a scene change they keep pointing at destroyed
    /// objects until the next Awake here reassigns them.
    /// </summary>
    public static CharacterList CharacterList;
    public static CharacterManager CharacterManager;
    public static GameConfig GameConfig;
    public static InfoBarManager InfoBarManager;
    public static OfflineEarningsManager OfflineEarningsManager;
    public static PlayerCurrency PlayerCurrency;
    public static PowerUps PowerUps;
    public static SaveLoad SaveLoad;
    public static ShopManager ShopManager;
    public static ShopValues ShopValues;
    public static ShopVideos ShopVideos;
    public static SlotDecisions SlotDecisions;
    public static SlotManager SlotManager;
    public static SlotPositioner SlotPositioner;
    public static Spawner Spawner;
    public static TutorialManager TutorialManager;
    public static UIManager UIManager;
    public static UnlockManager UnlockManager;
    public static XPManager XPManager;

    /// <summary>
    /// FindObjectOfType returns null when no active object of that type exists, which leaves that
    /// field null; if several exist, the one returned is not specified.
    /// </summary>
    private void Awake()
    {
        CharacterList = (CharacterList)FindObjectOfType(typeof(CharacterList));
        CharacterManager = (CharacterManager)FindObjectOfType(typeof(CharacterManager));
        GameConfig = (GameConfig)FindObjectOfType(typeof(GameConfig));
        InfoBarManager = (InfoBarManager)FindObjectOfType(typeof(InfoBarManager));
        OfflineEarningsManager = (OfflineEarningsManager)FindObjectOfType(typeof(OfflineEarningsManager));
        PlayerCurrency = (PlayerCurrency)FindObjectOfType(typeof(PlayerCurrency));
        PowerUps = (PowerUps)FindObjectOfType(typeof(PowerUps));
        SaveLoad = (SaveLoad)FindObjectOfType(typeof(SaveLoad));
        ShopManager = (ShopManager)FindObjectOfType(typeof(ShopManager));
        ShopValues = (ShopValues)FindObjectOfType(typeof(ShopValues));
        ShopVideos = (ShopVideos)FindObjectOfType(typeof(ShopVideos));
        SlotDecisions = (SlotDecisions)FindObjectOfType(typeof(SlotDecisions));
        SlotManager = (SlotManager)FindObjectOfType(typeof(SlotManager));
        SlotPositioner = (SlotPositioner)FindObjectOfType(typeof(SlotPositioner));
        Spawner = (Spawner)FindObjectOfType(typeof(Spawner));
        TutorialManager = (TutorialManager)FindObjectOfType(typeof(TutorialManager));
        UIManager = (UIManager)FindObjectOfType(typeof(UIManager));
        UnlockManager = (UnlockManager)FindObjectOfType(typeof(UnlockManager));
        XPManager = (XPManager)FindObjectOfType(typeof(XPManager));
    }
}
