/*
 * Shows a UI image and fades its alpha from 1 to 0 over fadeDuration seconds, then sets alpha to
 * exactly 0.
 */
using UnityEngine;
using System.Collections;

public class FadeBlackOut : MonoBehaviour {

    [SerializeField] UnityEngine.UI.Image black;
    [SerializeField] float fadeDuration;

	void Awake()
    {
        black.gameObject.SetActive(true);
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        Color color = black.color;
        float startTime = Time.time;

        while(Time.time - startTime <= fadeDuration)
        {
            // A fadeDuration of 2 gives alpha 0.75 after 0.5 seconds.
            color.a = Mathf.Lerp(1, 0, (Time.time - startTime) / fadeDuration);
            black.color = color;

            yield return new WaitForSeconds(Time.deltaTime);
        }

        color.a = 0;
        black.color = color;
    }


}
