/*
 * A floating label whose Text shows the revenue string passed to Setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevenueFloater : MonoBehaviour {

	// INSPECTOR

	[SerializeField]
	private Text revText;

	// CLASS METHODS

	public void Setup (string revenueAmount) {
		revText.text = revenueAmount;
	}
}
