/*
 * Plays one-shot sound effects through a single AudioSource. Each public method plays its own
 * serialized clip, and PlayOneShot lets the effects overlap.
 */
using UnityEngine;

public class SFX : MonoBehaviour
{
    /// <summary>
    /// Every clip plays through this one source, so its volume and output settings apply to all
    /// effects.
    /// </summary>
    [SerializeField] private AudioSource audioSource = null;
    [SerializeField] private AudioClip newMergeClip = null;
    [SerializeField] private AudioClip mergeClip = null;
    [SerializeField] private AudioClip speedUpClip = null;
    [SerializeField] private AudioClip buyRunnerClip = null;
    [SerializeField] private AudioClip crossLineClip = null;
    [SerializeField] private AudioClip levelUpClip = null;

    public void NewMerge()
    {
        audioSource.PlayOneShot(newMergeClip);
    }

    public void Merge()
    {
        audioSource.PlayOneShot(mergeClip);
    }

    public void SpeedUp()
    {
        audioSource.PlayOneShot(speedUpClip);
    }

    public void BuyRunner()
    {
        audioSource.PlayOneShot(buyRunnerClip);
    }

    public void CrossLine()
    {
        audioSource.PlayOneShot(crossLineClip);
    }

    public void LevelUp()
    {
        audioSource.PlayOneShot(levelUpClip);
    }
}
