/*
 * Buys a character at the level given by Setup when the button is clicked. It first checks that
 * the tutorial allows this button, that a slot is empty and that the player can afford the price.
 * Each failed check shows its message in the info bar and stops.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Btn_BuyItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private TutorialTag tutorialTag = TutorialTag.NoTag;
    [SerializeField] private Text priceText = null;
    [SerializeField] private Image characterImage = null;

    /// <summary>
    /// Setup must run before a click or UpdatePriceText, because both read this character's Level.
    /// </summary>
    private Character character;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!Core_Merge.TutorialManager.IsAllowedToUse(tutorialTag))
        {
            return;
        }

        if (!Core_Merge.SlotManager.IsEmptySlot())
        {
            Core_Merge.InfoBarManager.ShowText("NO EMPTY SLOTS");
            return;
        }

        // The price comes from the same CostOfLevel call that the label shows.
        if (Core_Merge.PlayerCurrency.Money < Core_Merge.ShopValues.CostOfLevel(character.Level))
        {
            Core_Merge.InfoBarManager.ShowText("NOT ENOUGH MONEY");
            return;
        }

        Core_Merge.ShopValues.BuyCharacter(character.Level);
    }

    public void Setup(Character c)
    {
        character = c;
        if (characterImage != null)
        {
            characterImage.sprite = character.MergeSprite;
        }
        UpdatePriceText();
    }

    public void UpdatePriceText()
    {
        priceText.text = NumberConverter.Convert(Core_Merge.ShopValues.CostOfLevel(character.Level));
    }
}
