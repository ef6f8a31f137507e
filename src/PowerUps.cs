/*
 * Runs the timed double-speed power-up. Adding time shows the countdown, sets IsDoubleSpeed, and
 * tells the track and the revenue text to apply the new speed. Update counts the time down each
 * frame and saves every 5 seconds. When the time runs out, it restores the buy button and the
 * normal speeds and saves once. A DoubleSpeedTimeRemaining of -1 means off.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUps : MonoBehaviour
{
    [SerializeField] private GameObject speedButtonBuy = null;
    [SerializeField] private GameObject speedTimeRemaining = null;
    [SerializeField] private Text timerText = null;
    [SerializeField] private GameObject speedActivateObject = null;
    [SerializeField] private Animation speedActiveObjectAnim = null;

    private float saveEvery5Seconds = 0;

    public float SpeedMultiplier { get { return speedMultiplier; } }
    [SerializeField] private float speedMultiplier = 2;

    public float DoubleSpeedTimeRemaining { get; private set; }
    public bool IsDoubleSpeed { get; private set; }

    private void Awake()
    {
        DoubleSpeedTimeRemaining = -1;
    }

    private void Update()
    {
        // use an animation to deactivate this so the person can visually see the animation
        if (speedActivateObject.activeSelf && !speedActiveObjectAnim.isPlaying)
        {
            // The activation object is hidden only after its animation has stopped playing.
            speedActivateObject.SetActive(false);
        }

        // After it expires the value is slightly below zero rather than -1; AddDoubleSpeed clamps
        // it with Mathf.Max, so both count as off.
        if (DoubleSpeedTimeRemaining >= 0)
        {
            System.TimeSpan span = System.TimeSpan.FromSeconds(DoubleSpeedTimeRemaining);
            timerText.text = span.ToString("mm':'ss");

            DoubleSpeedTimeRemaining -= Time.deltaTime;
            // The save timer runs only while time remains, and it is reset when the time runs out,
            // so a new run starts counting from zero.
            saveEvery5Seconds += Time.deltaTime;
            if (saveEvery5Seconds >= 5)
            {
                saveEvery5Seconds = 0;
                Core_Merge.SaveLoad.SavePowerUps();
            }
        }
        else if (IsDoubleSpeed)
        {
            // you have run out of time, so revert to base settings
            speedButtonBuy.SetActive(true);
            speedTimeRemaining.SetActive(false);
            IsDoubleSpeed = false;
            Core_Track.TrackManager.ChangeRunnerSpeeds();
            Core_Merge.PlayerCurrency.SpeedChangeRev();
            saveEvery5Seconds = 0;
            Core_Merge.SaveLoad.SavePowerUps();
        }
    }

    public void ActivateDoubleSpeed()
    {
        // Adds 300 seconds on top of any time left, so buying twice in a row gives 10 minutes.
        AddDoubleSpeed(300, true);
    }

    public void LoadDoubleSpeed(float timeLeft)
    {
        // Loaded time switches the power-up on without sound or a save. A saved -1 gives max(-1,
        // 0) + -1 = -1 with IsDoubleSpeed true, so the next Update turns it off again.
        AddDoubleSpeed(timeLeft, false);
    }

    private void AddDoubleSpeed(float time, bool isJustBought)
    {
        speedButtonBuy.SetActive(false);
        speedTimeRemaining.SetActive(true);
        // -1 means off, so a new time starts from 0
        DoubleSpeedTimeRemaining = Mathf.Max(DoubleSpeedTimeRemaining, 0) + time;
        IsDoubleSpeed = true;
        Core_Track.TrackManager.ChangeRunnerSpeeds();
        Core_Merge.PlayerCurrency.SpeedChangeRev();

        if (isJustBought)
        {
            Core_Audio.SFX.SpeedUp();
            speedActivateObject.SetActive(true);
            Core_Merge.SaveLoad.SavePowerUps();
        }
    }
}
