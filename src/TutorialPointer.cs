/*
 * Moves the tutorial pointer. PositionStatic shows the arrow fixed over a target. PositionsDrag
 * shows the finger and moves it again and again from a start transform to an end transform. Show
 * and Hide turn the object on and off and stop any drag loop that is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialPointer : MonoBehaviour {

	[SerializeField]
	private RectTransform fingerRect;
	[SerializeField]
	private RectTransform arrowRect;

	public void Show () {
		// Stopping coroutines here means a later PositionStatic is never pulled along by an old
		// drag loop. Show must come before PositionsDrag, or the loop just started would be
		// stopped.
		StopAllCoroutines ();
		gameObject.SetActive (true);
	}

	public void Hide () {
		gameObject.SetActive (false);
		StopAllCoroutines ();
	}

	public void PositionStatic (Transform t) {
		arrowRect.gameObject.SetActive (true);
		fingerRect.gameObject.SetActive (false);
		transform.position = t.position;
	}

	public void PositionsDrag (Transform startT, Transform endT) {
		fingerRect.gameObject.SetActive (true);
		arrowRect.gameObject.SetActive (false);
		StartCoroutine (DragRoutine (startT, endT));
	}

	/// <summary>
	/// Each pass takes about one second and reads both positions every frame, so moving targets are
	/// followed. Because i goes back to 0, the loop never ends by itself. It stops only through
	/// StopAllCoroutines or when the object is turned off.
	/// </summary>
	private IEnumerator DragRoutine (Transform start, Transform end) {
		float i = 0;
		while (i < 1) {
			i += Time.deltaTime;
			transform.position = Vector3.Lerp (start.position, end.position, i);

			if (i >= 1) {
				i = 0;
			}

			yield return null;
		}
	}
}
