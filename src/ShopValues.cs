/*
 * Holds how many times each character level has been bought and turns that count into prices.
 * BuyCharacter charges the current price, bumps the count, plays a sound, spawns the character on
 * an empty slot and saves the counts. Selling pays back only the start price. Awake starts the
 * counts as zeros for 30 levels, and loading replaces the whole list.
 */
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

public class ShopValues : MonoBehaviour
{
    private const int MAX_CHARACTERS = 30;

    public List<int> CharactersBought { get; private set; }

    public void Awake()
    {
        CharactersBought = new List<int>();

        for (int i = 0; i < MAX_CHARACTERS; i++)
        {
            CharactersBought.Add(0);
        }
    }

    public BigInteger CostOfLevel(int level)
    {
        if (CharactersBought[level] == 0)
        {
            return Core_Merge.CharacterList.CharacterOfLevel(level).StartPrice;
        }
        else
        {
            // The price grows 25% per purchase, kept to two decimals by scaling by 100. For
            // example, after 2 buys, 1.25^2 = 1.5625 gives a truncated ratio of 156, so a start
            // price of 1000 costs 1000*156/100 = 1560.
            float multiplier = Mathf.Pow(1.25f, CharactersBought[level]);
            BigInteger ratio = new BigInteger(multiplier * 100);

            BigInteger multiplied = BigInteger.Multiply(Core_Merge.CharacterList.CharacterOfLevel(level).StartPrice, ratio);
            return BigInteger.Divide(multiplied, new BigInteger(100));
        }
    }

    public BigInteger CostOfLevelWhenSelling(int level)
    {
        // The number of times this level has been bought plays no part here.
        return Core_Merge.CharacterList.CharacterOfLevel(level).StartPrice;
    }

    public void SellCharacter(int level)
    {
        Core_Merge.PlayerCurrency.AddMoney(CostOfLevelWhenSelling(level));
    }

    public void BuyCharacter(int level)
    {
        // The price is read before the count goes up, so the buyer pays the cost from before the
        // increase.
        BigInteger cost = CostOfLevel(level);
        CharactersBought[level]++;
        Core_Audio.SFX.BuyRunner();
        Core_Merge.PlayerCurrency.SubtractMoney(cost);
        Core_Merge.Spawner.ChooseRandomSlotAndSpawnMergeItem(level, false);
        Core_Merge.SaveLoad.SaveCharactersBought();
    }

    public void LoadCharactersBought(List<int> loadData)
    {
        CharactersBought = loadData;
    }
}
