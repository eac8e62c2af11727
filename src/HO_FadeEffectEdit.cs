/*
 * Start picks the Image or, failing that, the SpriteRenderer, caches its colour, and starts every
 * coroutine whose flag is set. Coroutines are started by name, so StopCoroutine with the same name
 * can stop them. FadeIn lowers alpha to 0 and FadeOut raises it from 0 back to the cached value.
 * FadeInOut does both once, in that order. Each coroutine writes myColor and applies it through
 * SetColor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades an Image, or else a SpriteRenderer, relative to the alpha it had when the coroutine began,
/// not toward a fixed value.
/// </summary>
public class HO_FadeEffectEdit : MonoBehaviour
{

    public bool _fadeIn;
    public bool _fadeOut;
    public bool _fadeInOut;

    public float fadeTime;
    public float waitTime;


    private Color myColor;
    private Image myImg;
    private SpriteRenderer mySR;



    /// <summary>
    /// Shared by all three coroutines and reset to 0 at the end of each pass, so each pass starts
    /// from zero.
    /// </summary>
    private float currentTime;


    void Start()
    {
        myImg = GetComponent<Image>();
        // A SpriteRenderer is only looked up when there is no Image, and is faded in its place.
        if (null == myImg)
        {
            mySR = GetComponent<SpriteRenderer>();
        }

        // The object must have an Image or a SpriteRenderer.
        myColor = (null != myImg) ? myImg.color : mySR.color;

        if (true == _fadeIn)
        {
            StartCoroutine("FadeIn");
        }

        if (true == _fadeOut)
        {
            StartCoroutine("FadeOut");
        }

        if (true == _fadeInOut)
        {
            StartCoroutine("FadeInOut");
        }

    }

    void SetColor()
    {
        if (null != myImg)
        {
            myImg.color = myColor;
        }
        else
        {
            mySR.color = myColor;
        }
    }

    public IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(waitTime);

        // Peak is read from myColor after the wait, so it reflects any change another running fade
        // made first.
        float alpha = myColor.a;

        while (currentTime < fadeTime)
        {
            currentTime += Time.deltaTime;

            // With alpha 0.8, fadeTime 2 and 0.5 s elapsed: (1 - 0.25) * 0.8 = 0.6.
            myColor.a = (1 - Mathf.Clamp01((currentTime / fadeTime))) * alpha;

            SetColor();

            yield return new WaitForEndOfFrame();

        }

        currentTime = 0f;
    }

    public IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(waitTime);

        float alpha = myColor.a;

        while (currentTime < fadeTime)
        {
            currentTime += Time.deltaTime;

            // Starts near 0 even if the target was visible, then climbs to the cached alpha.
            myColor.a = Mathf.Clamp01((currentTime / fadeTime)) * alpha;

            SetColor();


            yield return new WaitForEndOfFrame();

        }

        currentTime = 0f;

    }

    public IEnumerator FadeInOut()
    {
        yield return new WaitForSeconds(waitTime);

        float alpha = myColor.a;

        while (currentTime < fadeTime)
        {
            currentTime += Time.deltaTime;

            myColor.a = (1 - Mathf.Clamp01((currentTime / fadeTime))) * alpha;
            SetColor();

            yield return new WaitForEndOfFrame();
        }


        // Resets between halves so the rise starts from 0.
        currentTime = 0f;

        while (currentTime < fadeTime)
        {
            currentTime += Time.deltaTime;

            // The second half ends at the starting alpha, so the target finishes as it began.
            myColor.a = Mathf.Clamp01((currentTime / fadeTime)) * alpha;

            SetColor();


            yield return new WaitForEndOfFrame();

        }
        currentTime = 0f;

    }
}
