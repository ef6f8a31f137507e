/*
 * A singleton that spins the spinner transform every frame and shows or hides the loading screen
 * object on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : ZalviZo.Singleton<LoadingScreenManager> {

	public Transform spinner;
	public GameObject loadingScreen;
	public float spinSpeed = 5f;

	void Update () {
		// The spin is about the z axis, at spinSpeed degrees per second.
		spinner.Rotate (0f, 0f, Time.deltaTime * spinSpeed);
	}

	public void ShowSpinner () {
		loadingScreen.SetActive (true);
	}

	public void HideSpinner () {
		loadingScreen.SetActive (false);
	}
}
