/*
 * Holds the player's money and revenue per second as BigInteger, so amounts can grow past any
 * fixed-size integer. Each change refreshes the shop or the rate text and saves at once. The bank
 * display does not jump: DisplayMoney steps toward Money over 12 frames, and both the bank label
 * and the shop label show that value.
 */
using System.Collections;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCurrency : MonoBehaviour
{
    /// <summary>
    /// Parsed with BigInteger.Parse in Awake, so it must be a plain integer string.
    /// </summary>
    [SerializeField] private string startMoney = "0";
    [SerializeField] private Text bankText = null;
    [SerializeField] private Text shopMoneyText = null;
    [SerializeField] private Text revenuePerSecondText = null;

    private float saveTime = 0;
    private float timePerMoneySave = 5;

    public BigInteger Money { get; private set; }
    public BigInteger RevPerSecond { get; private set; }
    /// <summary>
    /// Lags behind Money while the count-up runs; the text fields show this value, not Money.
    /// </summary>
    public BigInteger DisplayMoney { get; private set; }

    private void Awake()
    {
        RevPerSecond = new BigInteger(0);
        Money = BigInteger.Parse(startMoney);
    }

    private void Start()
    {
        DisplayMoney = Money;
        UpdateRevPerSecText();
        UpdateAllMoneyTextFields();
    }

    public void SubtractMoney(BigInteger amount)
    {
        Money = BigInteger.Subtract(Money, amount);
        Core_Merge.ShopManager.UpdatePrices();
        // Only spending refreshes the lock states; AddMoney updates the prices alone. Money is not
        // clamped at zero here.
        Core_Merge.ShopManager.UpdateLockStates();

        UpdateBankText();
        Core_Merge.SaveLoad.SaveCurrency();
    }

    public void AddMoney(BigInteger amount)
    {
        Money = BigInteger.Add(Money, amount);
        Core_Merge.ShopManager.UpdatePrices();

        UpdateBankText();
        Core_Merge.SaveLoad.SaveCurrency();
    }

    public void AddToRevenuePerSecond(BigInteger amount)
    {
        RevPerSecond = BigInteger.Add(RevPerSecond, amount);
        UpdateRevPerSecText();
        Core_Merge.SaveLoad.SaveOfflineEarnings();
    }

    public void SubtractFromRevenuePerSecond(BigInteger amount)
    {
        RevPerSecond = BigInteger.Subtract(RevPerSecond, amount);
        // Clamped at zero, so the displayed and saved rate is never negative.
        if (RevPerSecond < 0)
        {
            RevPerSecond = 0;
        }
        UpdateRevPerSecText();
        Core_Merge.SaveLoad.SaveOfflineEarnings();
    }

    public void LevelUpRPSChange()
    {
        // increase by 10%
        RevPerSecond = BigInteger.Multiply(RevPerSecond, new BigInteger(110));
        // Integer division truncates: a rate of 15 becomes 1650 / 100 = 16, and a rate of 9
        // becomes 990 / 100 = 9, so rates below 10 do not grow.
        RevPerSecond = BigInteger.Divide(RevPerSecond, new BigInteger(100));
        UpdateRevPerSecText();
        Core_Merge.SaveLoad.SaveOfflineEarnings();
    }

    private void UpdateBankText()
    {
        // Stops any running count-up, so only one routine moves DisplayMoney; the new one starts
        // from wherever the old one stopped.
        StopAllCoroutines();
        StartCoroutine(MoneyUpdateRoutine());
    }

    IEnumerator MoneyUpdateRoutine()
    {
        float i = 0;

        BigInteger difference = BigInteger.Subtract(Money, DisplayMoney);
        // The division truncates, so the 12 steps can fall short, and the assignment after the
        // loop closes the gap: Money 100 and DisplayMoney 0 give steps of 8, which reach 96 and
        // then 100. A negative difference counts down the same way.
        difference = BigInteger.Divide(difference, new BigInteger(12));

        while (i < 12)
        {
            i++;
            DisplayMoney = BigInteger.Add(DisplayMoney, difference);
            UpdateAllMoneyTextFields();
            yield return null;
        }
        DisplayMoney = Money;
        UpdateAllMoneyTextFields();
    }

    private void UpdateRevPerSecText()
    {
        if (Core_Merge.PowerUps.IsDoubleSpeed)
        {
            // new BigInteger(float) truncates the multiplier, so a multiplier of 1.5 would show
            // the rate times 1.
            revenuePerSecondText.text = NumberConverter.Convert(BigInteger.Multiply(RevPerSecond, new BigInteger(Core_Merge.PowerUps.SpeedMultiplier)))
                + " PER SECOND";
        }
        else
        {
            revenuePerSecondText.text = NumberConverter.Convert(RevPerSecond) + " PER SECOND";
        }
    }

    public string CurrencyAsString()
    {
        return Money.ToString();
    }

    public string RevPerSecondAsString()
    {
        return RevPerSecond.ToString();
    }

    public void LoadData(string moneyString)
    {
        // Sets Money without saving and without refreshing shop prices; the count-up animates from
        // the current DisplayMoney.
        Money = BigInteger.Parse(moneyString);
        // dont need to save, already saved
        UpdateBankText();
    }

    private void UpdateAllMoneyTextFields()
    {
        string displayString = NumberConverter.Convert(DisplayMoney);
        bankText.text = displayString;
        shopMoneyText.text = displayString;
    }

    public void SpeedChangeRev()
    {
        UpdateRevPerSecText();
    }
}
