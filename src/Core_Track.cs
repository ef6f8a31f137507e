/*
 * Finds the scene's TrackManager once on Awake and exposes it through a static field that other
 * scripts read, such as TrackItem.RewardMoney.
 */
using UnityEngine;

public class Core_Track : MonoBehaviour {

	// GETTERS SETTERS

	public static TrackManager TrackManager;
	
	// METHODS

	private void Awake () {
		TrackManager = (TrackManager)FindObjectOfType (typeof(TrackManager));
	}
}
