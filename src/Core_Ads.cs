/*
 * Stores the scene's AdPopup in a static field during Awake.
 */
using UnityEngine;

public class Core_Ads : MonoBehaviour
{
    public static AdPopup AdPopup;

    private void Awake()
    {
        AdPopup = (AdPopup)FindObjectOfType(typeof(AdPopup));
    }
}
