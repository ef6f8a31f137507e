/*
 * Drives one row of the shop list for a single character. Setup fills in the row's name, sprites
 * and unlock hint from the character and the Core_Merge character list. LockStateCheck then shows
 * or hides the character picture, the buy button and the name by comparing
 * UnlockManager.HighestLevelCreated with the row's own level and its unlock level. When the
 * UABuild flag is set, every row shows as unlocked and buyable. TryToSetPenultimateToAd and
 * ToggleAdUnlockable swap the buy button for a watch-ad button, and turning the ad off goes back
 * through LockStateCheck so the buttons match current progress again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    [SerializeField] private Text nameText;

    [SerializeField] private GameObject unlockedCharacterObject;
    [SerializeField] private GameObject lockedCharcterObject;

    [SerializeField] private GameObject buyButtonObject;
    [SerializeField] private GameObject lockedButtonObject;

    [SerializeField] private Image unlockedCharacterImage;
    [SerializeField] private Image lockedCharacterImage;

    [SerializeField] private Image lockedButtonImage;
    [SerializeField] private Text lockedButtonLevelText;

    [SerializeField] private GameObject watchAdButton;

    [SerializeField] private Btn_BuyItem buyBtn;

    public Character Character { get; private set; }
    public int UnlockLevel { get; private set; }
    public int CharacterLevel { get; private set; }

    public void Setup(Character character)
    {
        Character = character;

        nameText.text = Character.Name;

        unlockedCharacterImage.sprite = Character.MergeSprite;
        lockedCharacterImage.sprite = Character.MergeSprite;

        // This is the board level that must be reached before this character can be bought, and it
        // is also used below as an index into the character list.
        UnlockLevel = Core_Merge.UnlockManager.LevelNeededToUnlock(character.Level);

        // A valid index shows that character's sprite with a one-based label; for example,
        // UnlockLevel 3 shows the level-3 sprite with the text "4".
        if (UnlockLevel < Core_Merge.CharacterList.NumberOfCharacters())
        {
            lockedButtonImage.sprite = Core_Merge.CharacterList.CharacterOfLevel(UnlockLevel).MergeSprite;
            lockedButtonLevelText.text = (UnlockLevel + 1).ToString();
        }
        else
        {
            //No Unlock level, hide the food image
            lockedButtonImage.gameObject.SetActive(false);
            lockedButtonLevelText.text = "TBA";
        }

        CharacterLevel = character.Level;

        buyBtn.Setup(Character);

        watchAdButton.GetComponent<Btn_WatchVideoForFreeRunner>().Setup(this);

        // This runs last so that the visibility it sets reflects the level fields assigned above.
        LockStateCheck();
    }

    public void LockStateCheck()
    {
        if (Core_Merge.GameConfig.UABuild)
        {
            unlockedCharacterObject.SetActive(true);
            lockedCharcterObject.SetActive(false);

            buyButtonObject.SetActive(true);
            lockedButtonObject.SetActive(false);

            nameText.gameObject.SetActive(true);
        }
        else
        {
            //I have had this level or above on the board before
            if (Core_Merge.UnlockManager.HighestLevelCreated >= CharacterLevel)
            {
                unlockedCharacterObject.SetActive(true);
                lockedCharcterObject.SetActive(false);
            }
            else
            {
                unlockedCharacterObject.SetActive(false);
                lockedCharcterObject.SetActive(true);
            }

            //I have had the character required to unlock have this on the board
            if (Core_Merge.UnlockManager.HighestLevelCreated >= UnlockLevel)
            {
                buyButtonObject.SetActive(true);
                lockedButtonObject.SetActive(false);

                nameText.gameObject.SetActive(true);
            }
            else
            {
                buyButtonObject.SetActive(false);
                lockedButtonObject.SetActive(true);

                nameText.gameObject.SetActive(false);
            }
        }
    }

    public void TryToSetPenultimateToAd()
    {
        //This is a character of the level that triggers a buying opportunity, and it's the penultimate buyable one
        if (Core_Merge.UnlockManager.HighestLevelCreated == UnlockLevel + 2 || UnlockLevel == 0 && Core_Merge.UnlockManager.HighestLevelCreated == 5 || UnlockLevel == 0 && Core_Merge.UnlockManager.HighestLevelCreated == 6)
        {
            // The condition groups as A || (B && C) || (D && E) because && binds tighter than ||.
            // For example, a row with UnlockLevel 3 matches when HighestLevelCreated is 5, and a
            // row with UnlockLevel 0 also matches when it is 5 or 6. This method only ever turns
            // the ad on.
            ToggleAdUnlockable(true);
        }
    }

    public void UpdatePrice()
    {
        buyBtn.UpdatePriceText();
    }

    public void ToggleAdUnlockable(bool adIsAvailable)
    {
        if (adIsAvailable)
        {
            watchAdButton.SetActive(true);
            // Only the buy button is hidden, and lockedButtonObject is left as LockStateCheck last
            // set it.
            buyButtonObject.SetActive(false);
        }
        else
        {
            watchAdButton.SetActive(false);
            // This restores the buy and locked buttons from progress, since showing the ad hid the
            // buy button directly.
            LockStateCheck();
        }
    }
}
