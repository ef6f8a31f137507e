using System;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public class OfflineEarningsManager : MonoBehaviour
{
    [SerializeField] private GameObject offlineEarningsObject = null;
    [SerializeField] private Text doubleEarningsBtnText = null;
    [SerializeField] private Text earningsText = null;

    private float timeToNextSave = 0;
    private BigInteger baseToEarn;

    private void Update()
    {
        timeToNextSave += Time.deltaTime;
        if (timeToNextSave >= 5)
        {
            Core_Merge.SaveLoad.SaveOfflineEarnings();
            timeToNextSave = 0;
        }
    }

    // the revPerSec is what rate you were earning per second when you left
    // the lastSeen is a timestamp of when you last were in the game when you left
    // we need to output how much you earned while gone based on these parameters
    public void AwardOfflineEarnings(string revPerSec, string lastSeen)
    {
        DateTime stamp = DateTime.Parse(lastSeen);
        BigInteger revPerSecond = BigInteger.Parse(revPerSec);
        TimeSpan timeGone = DateTime.Now - stamp;

        // if the first time the user is playing or there is not revenue yet
        if (revPerSec == "0" || !Core_Merge.UnlockManager.HasOfflineEarnings || 
            offlineEarningsObject.activeSelf || timeGone.TotalSeconds < 120)
        {
            return;
        }

        // show the information on the screen with info of how long the person was gone and how much they earned
        offlineEarningsObject.SetActive(true);

        if (timeGone.TotalHours > 2)
        {
            // cap at half of two hours, so give base earnings for one hour (3600 seconds)
            baseToEarn = BigInteger.Multiply(revPerSecond, new BigInteger(3600));
        }
        else
        {
            // give base earnings for half the time you were gone
            double halfTimeGoneInSeconds = timeGone.TotalSeconds;
            halfTimeGoneInSeconds /= 2;
            baseToEarn = BigInteger.Multiply(revPerSecond, new BigInteger(halfTimeGoneInSeconds));
        }
        earningsText.text = NumberConverter.Convert(baseToEarn);
    }

    // these are for the buttons on the screen
    public void CloseWithoutDouble()
    {
        Core_Merge.PlayerCurrency.AddMoney(baseToEarn);
        offlineEarningsObject.SetActive(false);
    }

    public void CloseWithDouble()
    {
        Core_Merge.PlayerCurrency.AddMoney(BigInteger.Multiply(baseToEarn, new BigInteger(2)));
        offlineEarningsObject.SetActive(false);
    }

    public void ChangeButtonText(string buttonText)
    {
        doubleEarningsBtnText.text = buttonText;
    }
}
