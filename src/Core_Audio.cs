/*
 * Stores the scene's SFX component in a static field during Awake.
 */
using UnityEngine;

public class Core_Audio : MonoBehaviour
{
    public static SFX SFX;

    private void Awake()
    {
        SFX = (SFX)FindObjectOfType(typeof(SFX));
    }
}
