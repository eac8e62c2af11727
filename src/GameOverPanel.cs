using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverPanel : MonoBehaviour
{
    float currentTime;
    public float fadeTime;
    public float waitTime;
    CanvasGroup cg;
    float alpha; // 알파값
    public float nextSceneTime = 5f;
    /// <summary>
    /// The starting alpha comes from the CanvasGroup, so set it to 0 in the scene for the fade to
    /// show.
    /// </summary>
    void Start()
    {
        cg = GetComponent<CanvasGroup>();
        alpha = cg.alpha;
        StartCoroutine(CanvasCrossFadeIn());
    }
    void Update()
    {
        // The fade coroutine resets this timer to 0 when the fade ends, so the scene change comes
        // nextSceneTime after the fade.
        currentTime += Time.deltaTime;
        if (currentTime > nextSceneTime)
        {
            SceneManager.LoadScene(4);
            currentTime = 0;
        }
    }

    public IEnumerator CanvasCrossFadeIn()
    {
        // 전체 페이드 인 전 대기 시간
        yield return new WaitForSeconds(waitTime);

        // The fade keeps its own clock, since Update advances currentTime every frame.
        float fadeCurrentTime = 0f;
        while (fadeCurrentTime < fadeTime)
        {
            fadeCurrentTime += Time.deltaTime;
            // For example, with fadeTime = 2, 1 s in gives alpha 0.5. The clamp keeps the last
            // frame from going above 1.
            alpha = Mathf.Clamp01(fadeCurrentTime / fadeTime);
            cg.alpha = alpha;
            yield return new WaitForEndOfFrame();
        }
        currentTime = 0;
    }
}
