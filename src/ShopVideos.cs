/*
 * Runs the free-character video offer on a timer. A countdown coroutine waits until
 * TimeToNextFreeRunner, then shows the toaster and asks ShopManager to turn matching rows into ad
 * buttons. After a video is watched, the stored level is spawned, every row's ad is cleared, and
 * the next offer is set three minutes out and saved. ShowFreeRunnerVideo has to run before
 * WatchedFreeRunnerVideo, since it stores the level to spawn.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShopVideos : MonoBehaviour
{
    [SerializeField] private GameObject shopToasterObject;

    public DateTime TimeToNextFreeRunner { get; private set; }

    int levelToSpawn;

    private void Awake()
    {
        shopToasterObject.SetActive(false);

        // This far-future default keeps an offer from firing until a time is set.
        TimeToNextFreeRunner = DateTime.Now.AddYears(99);
    }

    public void SetTimeToNextFreeRunner(string time)
    {
        TimeToNextFreeRunner = DateTime.Parse(time);

        // Stopping first leaves a single countdown running when the time is reset.
        StopAllCoroutines();
        StartCoroutine(CountdownToNextFreeRunner());
    }

    public void SetTimeToNextFreeRunner(int minutesFromNow)
    {
        TimeToNextFreeRunner = DateTime.Now.AddMinutes(minutesFromNow);
        Core_Merge.SaveLoad.SavePowerUps();

        StopAllCoroutines();
        StartCoroutine(CountdownToNextFreeRunner());
    }

    public void ShowFreeRunnerVideo(Character character)
    {
        levelToSpawn = character.Level;
        Core_Ads.AdPopup.ShowPopup(VideoWatchedReason.FreeRunner, character);
    }

    public void WatchedFreeRunnerVideo()
    {
        Core_Merge.Spawner.ChooseRandomSlotAndSpawnMergeItem(levelToSpawn, false);
        Core_Merge.SaveLoad.SaveCharactersBought();

        Core_Merge.ShopManager.RemoveAllItemAds();

        shopToasterObject.SetActive(false);

        SetTimeToNextFreeRunner(3);
    }

    private IEnumerator CountdownToNextFreeRunner()
    {
        // This checks once per frame until the current time reaches the target.
        while (DateTime.Compare(DateTime.Now, TimeToNextFreeRunner) < 0)
        {
            yield return null;
        }

        TriggerFreeRunnerOffer();
    }

    private void TriggerFreeRunnerOffer()
    {
        shopToasterObject.SetActive(true);

        Core_Merge.ShopManager.MakePenultimateIntoAnAd();
    }
}
