/*
 * Builds and holds the shop list. Start makes one ShopItem per character level, parents it under
 * the content transform and records it in a dictionary keyed by Character, and the other methods
 * pass a single call on to every row. A separate main buy button is pointed at level 0 at start,
 * and once HighestLevelCreated passes 9 it points at the level nine below it. Open and Close only
 * toggle the shop panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    [SerializeField] private Transform contentTransform;
    [SerializeField] private GameObject shopItemPrefab;
    [SerializeField] private Btn_BuyItem mainBuyButton;

    [SerializeField] private GameObject shopTransform;

    /// <summary>
    /// This is filled only in Start, so later broadcasts reach only the rows made there.
    /// </summary>
    private Dictionary<Character, ShopItem> shopItemDict = new Dictionary<Character, ShopItem>();

    public void Start()
    {
        for (int i = 0; i < Core_Merge.CharacterList.NumberOfCharacters(); i++)
        {
            Character character = Core_Merge.CharacterList.CharacterOfLevel(i);

            ShopItem newShopItem = Instantiate(shopItemPrefab).GetComponent<ShopItem>();
            newShopItem.transform.SetParent(contentTransform);
            // Scale and position are reset after reparenting so that each row sits at the
            // content's own scale and origin.
            newShopItem.transform.localScale = Vector3.one;
            newShopItem.transform.localPosition = Vector3.zero;

            newShopItem.Setup(character);

            shopItemDict.Add(character, newShopItem);
        }

        mainBuyButton.Setup(Core_Merge.CharacterList.CharacterOfLevel(0));
    }

    public void UpdatePrices()
    {
        foreach (KeyValuePair<Character, ShopItem> kvp in shopItemDict)
        {
            kvp.Value.UpdatePrice();
        }

        mainBuyButton.UpdatePriceText();
    }

    public void UpdateLockStates()
    {
        foreach (KeyValuePair<Character, ShopItem> kvp in shopItemDict)
        {
            kvp.Value.LockStateCheck();
        }

        // For example, HighestLevelCreated 12 points the main button at level 3, while 9 or below
        // keeps it on level 0.
        if (Core_Merge.UnlockManager.HighestLevelCreated > 9)
        {
            mainBuyButton.Setup(Core_Merge.CharacterList.CharacterOfLevel(Core_Merge.UnlockManager.HighestLevelCreated - 9));
        }
        else
        {
            mainBuyButton.Setup(Core_Merge.CharacterList.CharacterOfLevel(0));
        }
    }

    public void Open()
    {
        shopTransform.SetActive(true);
    }

    public void Close()
    {
        shopTransform.SetActive(false);
    }

    public void MakePenultimateIntoAnAd()
    {
        foreach (KeyValuePair<Character, ShopItem> kvp in shopItemDict)
        {
            kvp.Value.TryToSetPenultimateToAd();
        }
    }

    public void RemoveAllItemAds()
    {
        foreach (KeyValuePair<Character, ShopItem> kvp in shopItemDict)
        {
            kvp.Value.ToggleAdUnlockable(false);
        }
    }
}
