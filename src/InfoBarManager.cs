using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InfoBarManager : MonoBehaviour
{
    [SerializeField] private GameObject infoBarObject = null;
    [SerializeField] private Text infoText = null;
    [SerializeField] private Image bgImage = null;
    [SerializeField] private float timeBeforeAnimOut;
    [SerializeField] private float timeAnimDuration;
    [SerializeField] private AnimationCurve curve = null;

    private Coroutine coroutine = null;

    public void ShowText(string message)
    {
        if (coroutine != null)
        {
            StopAllCoroutines();
        }

        infoText.text = message;

        coroutine = StartCoroutine(WaitForEndRoutine());
    }

    private IEnumerator WaitForEndRoutine()
    {
        // make sure the object is on and shows up on the screen
        infoBarObject.SetActive(true);
        bgImage.color = new Color(bgImage.color.r, bgImage.color.g, bgImage.color.b, 1f);
        infoText.color = new Color(infoText.color.r, infoText.color.g, infoText.color.b, 1f);

        float i = 0;
        while (i < 1)
        {
            i += Time.deltaTime * (1 / timeBeforeAnimOut);
            yield return null;
        }

        // lerp the alphas of the image and the text
        i = 0;
        while (i < 1)
        {
            i += Time.deltaTime * (1 / timeAnimDuration);

            // change the alpha of both the image and the text
            bgImage.color = new Color(bgImage.color.r, bgImage.color.g, bgImage.color.b, curve.Evaluate(i));
            infoText.color = new Color(infoText.color.r, infoText.color.g, infoText.color.b, curve.Evaluate(i));
            yield return null;
        }

        // turn the object off
        infoBarObject.SetActive(false);

        coroutine = null;
    }
}
