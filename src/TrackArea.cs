/*
 * Pointer enter and exit over this area turn the track highlight on and off.
 * TutorialManager.IsAllowedToDrag reads that highlight as TrackIsHighlighted to accept drops on
 * the track.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TrackArea : MonoBehaviour, IPointerEnterHandler , IPointerExitHandler {

	public void OnPointerEnter (PointerEventData eventData) {
		Core_Merge.SlotDecisions.HighlightTrack (true);
	}

	public void OnPointerExit (PointerEventData eventData) {
		Core_Merge.SlotDecisions.HighlightTrack (false);
	}

}
