/*
 * Offers the player a rewarded video for one of three rewards and grants that reward once the
 * video reports it was watched. ShowPopup stores the reason, fills the title and image, and shows
 * the panel. The two shortcut methods let buttons open it with no arguments. WatchVideo hides the
 * panel and starts the video. VideoClosed then hands the reward to the shop, the power-ups or the
 * offline earnings through Core_Merge. Start hides the panel and sets the offline earnings button
 * text once, from whether a video is available at that moment.
 */
using AdNetwork;
using UnityEngine;
using UnityEngine.UI;

public class AdPopup : MonoBehaviour
{
    [SerializeField] private GameObject popupObject = null;
    [SerializeField] private Text titleText = null;
    [SerializeField] private Image characterImage = null;

    /// <summary>
    /// Holds the reason of the last ShowPopup until WatchVideo reads it.
    /// </summary>
    private VideoWatchedReason reason;

    private void Start()
    {
        popupObject.SetActive(false);
        Core_Merge.OfflineEarningsManager.ChangeButtonText(RewardedVideo.IsAvailable ? "WATCH VIDEO TO DOUBLE" : "NO VIDEO AVAILABLE");
    }

    // offers a rewarded video; the character is the free runner, or null
    public void ShowPopup(VideoWatchedReason watchReason, Character character)
    {
        reason = watchReason;

        characterImage.gameObject.SetActive(character != null);
        if (character != null)
        {
            characterImage.sprite = character.MergeSprite;
        }

        switch (reason)
        {
            case VideoWatchedReason.FreeRunner:
                // FreeRunner needs a non-null character, since its Name goes into the title.
                titleText.text = "WATCH A VIDEO FOR A FREE " + character.Name;
                break;
            case VideoWatchedReason.DoubleSpeed:
                titleText.text = "WATCH A VIDEO FOR 5 MINUTES OF DOUBLE SPEED";
                break;
            case VideoWatchedReason.OfflineEarnings:
                titleText.text = "WATCH A VIDEO TO DOUBLE YOUR EARNINGS";
                break;
        }

        popupObject.SetActive(true);
    }

    // for the speed button
    public void ShowDoubleSpeedPopup()
    {
        ShowPopup(VideoWatchedReason.DoubleSpeed, null);
    }

    // for the double button of the offline earnings panel
    public void ShowOfflineEarningsPopup()
    {
        ShowPopup(VideoWatchedReason.OfflineEarnings, null);
    }

    // the watch button of the popup
    public void WatchVideo()
    {
        popupObject.SetActive(false);
        // The reason is copied into a local so the callback grants the reward that was offered,
        // even if ShowPopup changes the field before the video closes.
        VideoWatchedReason watched = reason;
        // The reason's enum name, such as "DoubleSpeed", is passed as the first argument of the
        // video call.
        RewardedVideo.Show(watched.ToString(), rewarded => VideoClosed(watched, rewarded));
    }

    // the close button of the popup
    public void Close()
    {
        popupObject.SetActive(false);
    }

    private void VideoClosed(VideoWatchedReason watched, bool rewarded)
    {
        // A skipped or failed video grants nothing, and the popup stays closed.
        if (!rewarded)
        {
            return;
        }

        switch (watched)
        {
            case VideoWatchedReason.FreeRunner:
                Core_Merge.ShopVideos.WatchedFreeRunnerVideo();
                break;
            case VideoWatchedReason.DoubleSpeed:
                Core_Merge.PowerUps.ActivateDoubleSpeed();
                break;
            case VideoWatchedReason.OfflineEarnings:
                Core_Merge.OfflineEarningsManager.CloseWithDouble();
                break;
        }
    }
}
