/*
 * Stores the scene's AnalyticsManager in a static field during Awake, for global access.
 */
using UnityEngine;

public class Core_Analytics : MonoBehaviour
{
    public static AnalyticsManager AnalyticsManager;

    private void Awake()
    {
        AnalyticsManager = (AnalyticsManager)FindObjectOfType(typeof(AnalyticsManager));
    }
}
