/*
 * An XP trail that moves from where it spawned toward the target at speed units per second. Once
 * it comes within distanceToDestroy, it refreshes the XP bar and destroys itself. Setup must run
 * before its first Update, because Update reads the target.
 */
using UnityEngine;

public class XPTrail : MonoBehaviour {

	[SerializeField]
	private float speed;

	private Transform from;
	private Transform to;
	[SerializeField]
	private float distanceToDestroy = 0.5f;

	public void Setup (Transform from, Transform to) {
		this.from = from;
		this.to = to;
		// The start transform is used only here, for the starting position.
		transform.position = from.position;
	}

	private void Update () {
		transform.position = Vector3.MoveTowards (transform.position, to.position, (speed * Time.deltaTime));

		if (Vector3.Distance (transform.position, to.position) < distanceToDestroy) {
			Core_Merge.XPManager.UpdateBar ();
			Destroy (gameObject);
		}
	}

}
