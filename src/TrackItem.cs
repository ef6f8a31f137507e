/*
 * One runner on the track. Setup spawns the character's track model under parentTransform. It then
 * plays a per-item copy of the lap clip, which carries an event at 5 seconds that calls
 * RewardMoney, and RewardMoney reports the lap to the shared TrackManager. Speed comes from the
 * character's TimePerLap and the double-speed power-up. TrackManager calls ChangeSpeed again when
 * that power-up changes.
 */
using System.Numerics;
using UnityEngine;

public class TrackItem : MonoBehaviour {

	// INSPECTOR

	[SerializeField]
	private Transform parentTransform;
	[SerializeField]
	private Animation anim;
	[SerializeField]
	private AnimationClip clip;
	[SerializeField]
	private GameObject fxTrailObject;

	// VARIABLES

	private AnimationClip thisClip;
	private Character character;
	private AnimationEvent revEvent;

	// METHODS

	public void Setup (Character c) {
		character = c;

		GameObject newCharacter = Instantiate (character.TrackPrefab);
		newCharacter.transform.SetParent (parentTransform);
		// The model is turned 180 degrees around y and centred on the parent.
		newCharacter.transform.localEulerAngles = new Vector3 (0, 180, 0);
		newCharacter.transform.localPosition = Vector3.zero;

		// Copying the clip keeps the event added below on this item's own clip, not on the clip
		// asset that other items share.
		thisClip = Instantiate (clip);
		thisClip.name = "MyClip";
		anim.AddClip (thisClip, "MyClip");
		anim.clip = thisClip;

		revEvent = new AnimationEvent ();
		revEvent.time = 5;
		// The event is found by function name, so RewardMoney must keep this exact name.
		revEvent.functionName = "RewardMoney";
		thisClip.AddEvent (revEvent);

		ChangeSpeed ();
		anim.Play ();
	}

	private void RewardMoney () {
		Core_Track.TrackManager.RunnerCrossesLine (character);
	}

	public void ChangeSpeed () {
		// For example, a TimePerLap of 20 gives speed 0.5, and the double-speed power-up
		// multiplies that again by SpeedMultiplier.
		float speed = 10f / character.TimePerLap;
		anim[thisClip.name].speed = speed;

		if (Core_Merge.PowerUps.IsDoubleSpeed) {
			anim[thisClip.name].speed = anim[thisClip.name].speed * Core_Merge.PowerUps.SpeedMultiplier;
		}
	}

	public void RandomisePosition () {
		anim.Stop ();
		// The clip jumps to a random time between 0 and 10 seconds, which spreads the runners
		// along the track.
		anim[thisClip.name].time = Random.Range (0f, 10f);
		anim.Play ();
	}

}
