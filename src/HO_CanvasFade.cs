/*
 * Fades a CanvasGroup after waitTime seconds. CanvasCrossFadeOut raises alpha from 0 to 1, and
 * CanvasCrossFadeIn lowers it from 1 to 0, then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HO_CanvasFade : MonoBehaviour
{

    CanvasGroup cg;
    /// <summary>
    /// Elapsed time shared by both coroutines; each resets it to 0 when it finishes.
    /// </summary>
    float currentTime;
    public bool crossIn;
    public bool crossOut;
    public float fadeTime;
    public float waitTime;
    float alpha;



    void Start()
    {
        // Needs a CanvasGroup on the same object.
        cg = GetComponent<CanvasGroup>();
        alpha = cg.alpha;

        if (crossIn == true)
        {
            StartCoroutine(CanvasCrossFadeIn());
        }

        if (crossOut == true)
        {
            StartCoroutine(CanvasCrossFadeOut());
        }
    }

    public IEnumerator CanvasCrossFadeOut()
    {

        yield return new WaitForSeconds(waitTime);

        while (currentTime < fadeTime)
        {

            currentTime += Time.deltaTime;

            // After fadeTime the clamp holds alpha at exactly 1.
            alpha = Mathf.Clamp01(currentTime / fadeTime);
            cg.alpha = alpha;

            yield return new WaitForEndOfFrame();
        }
        currentTime = 0f;
    }

    public IEnumerator CanvasCrossFadeIn()
    {
        yield return new WaitForSeconds(waitTime);

        while (currentTime < fadeTime)
        {

            currentTime += Time.deltaTime;


            alpha = 1f - Mathf.Clamp01(currentTime / fadeTime);
            cg.alpha = alpha;

            yield return new WaitForEndOfFrame();
        }
        currentTime = 0f;
        // Start runs only once per component, so reactivating the object does not replay the fade.
        gameObject.SetActive(false);

    }
}
