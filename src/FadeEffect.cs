/*
 * Fades the alpha of one target, picking the first non-null of a SpriteRenderer, Image, Text or a
 * GameObject's SpriteRenderer. Start makes the target transparent and runs the coroutine chosen by
 * the three mode flags. Each coroutine writes alpha into _fadeColor and pushes it to the target
 * through SelectObjType. FadeOut raises alpha from 0 to alpha, FadeIn lowers it from alpha to 0,
 * and FadeInOut repeats rise-then-fall forever.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeEffect : MonoBehaviour
{
	public bool fadeIn;
	public bool fadeOut;
	public bool fadeInOut;

	public SpriteRenderer _fadeSR;
	public Image _fadeIMG;
	public Text _fadeTXT;
	public GameObject _fadeGO;

	/// <summary>
	/// Target RGB plus a working alpha that the coroutines write each frame.
	/// </summary>
	Color _fadeColor;
	public float fadeTime = 3f;
	public float waitTime = 0.5f;
	/// <summary>
	/// Peak alpha that every fade scales to.
	/// </summary>
	[Range(0,1)]
	public float alpha = 1f;

	void OnEnable ()
	{
		
	}

	// Use this for initialization
	void Start ()
	{
		// Order sets precedence: any later reference is ignored. The _fadeGO branch needs a
		// SpriteRenderer on that object.
		if (_fadeSR != null)
		{
			_fadeColor = new Color (_fadeSR.color.r, _fadeSR.color.g, _fadeSR.color.b, 0f);
			_fadeSR.color = _fadeColor;
		} else if (_fadeIMG != null)
		{
			_fadeColor = new Color (_fadeIMG.color.r, _fadeIMG.color.g, _fadeIMG.color.b, 0f);
			_fadeIMG.color = _fadeColor;
		} else if (_fadeTXT != null)
		{
			_fadeColor = new Color (_fadeTXT.color.r, _fadeTXT.color.g, _fadeTXT.color.b, 0f);
			_fadeTXT.color = _fadeColor;
		} else if (_fadeGO != null)
		{
			_fadeSR = _fadeGO.GetComponent<SpriteRenderer> ();
			_fadeColor = new Color (_fadeSR.color.r, _fadeSR.color.g, _fadeSR.color.b, 0f);
			_fadeSR.color = _fadeColor;
		}

		// Exactly one flag must be set; with none or several set, no fade starts.
		if (fadeIn == true && fadeOut == false && fadeInOut == false){
			StartCoroutine (FadeIn ());
		} else if (fadeOut == true && fadeIn == false && fadeInOut == false)
		{
			StartCoroutine (FadeOut ());
		} else if (fadeInOut == true && fadeIn == false && fadeOut == false)
		{
			StartCoroutine (FadeInOut ());
		}
	}

	void SelectObjType ()
	{
		// Same precedence as Start, so the colour goes to the same target that was set up.
		if (_fadeSR != null)
		{
			_fadeSR.color = _fadeColor;
		} else if (_fadeIMG != null)
		{
			_fadeIMG.color = _fadeColor;
		} else if (_fadeTXT != null)
		{
			_fadeTXT.color = _fadeColor;
		} else if (_fadeGO != null)
		{
			_fadeSR = _fadeGO.GetComponent<SpriteRenderer> ();
			_fadeSR.color = _fadeColor;
		}
	}

	public IEnumerator FadeInOut(){
		while (true)
		{
			float currentTime = 0f;

			// Each cycle waits, rises and falls: with fadeTime 3 and waitTime 0.5, a cycle takes
			// 6.5 seconds.
			yield return new WaitForSeconds (waitTime);

			while (currentTime < (fadeTime))
			{
				// Yields before each step, so the first change comes one frame after the wait.
				yield return new WaitForEndOfFrame ();

				currentTime += Time.deltaTime;
				// Halfway through, with currentTime 1.5 of 3 and alpha 1, the value is 0.5.
				_fadeColor.a = (Mathf.Clamp01 (currentTime / fadeTime)) * (alpha);
				SelectObjType ();
			}

			currentTime = 0f;

			while (currentTime < fadeTime)
			{
				yield return new WaitForEndOfFrame ();

				currentTime += Time.deltaTime;
				// Falls from alpha to 0 over the whole fadeTime.
				_fadeColor.a = (1 - Mathf.Clamp01 (currentTime / fadeTime)) * (alpha);
				SelectObjType ();
			}


		}
	}

	public IEnumerator FadeIn(){
		float currentTime = 0f;

		yield return new WaitForSeconds (waitTime);	

		while (currentTime < fadeTime)
		{
			yield return new WaitForEndOfFrame ();

			currentTime += Time.deltaTime;
			// Goes from alpha down to 0, starting from the transparent value set in Start.
			_fadeColor.a = (1 - Mathf.Clamp01 (currentTime / fadeTime)) * (alpha);
			SelectObjType ();
		}


	}

	public IEnumerator FadeOut(){
		float currentTime = 0f;

		yield return new WaitForSeconds (waitTime);

		while (currentTime < fadeTime)
		{
			yield return new WaitForEndOfFrame ();

			currentTime += Time.deltaTime;
			// Goes from 0 up to alpha.
			_fadeColor.a = (Mathf.Clamp01 (currentTime / fadeTime)) * (alpha);
			SelectObjType ();
		}
	}
}
