using System.Collections;
using UnityEngine;

/// <summary>
/// Camera shake for the boss entrance: the camera jitters around its position and is put back
/// where it was when the time is up.
/// </summary>
public class BO_CamMove : MonoBehaviour
{
    public float shakeAmount = 0.2f;

    public void CamShake(float shakeTime)
    {
        StartCoroutine(Shake(shakeTime));
    }

    IEnumerator Shake(float shakeTime)
    {
        Vector3 originPos = transform.position;
        float currentTime = 0f;

        while (currentTime < shakeTime)
        {
            currentTime += Time.deltaTime;
            transform.position = originPos + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
            yield return new WaitForEndOfFrame();
        }
        transform.position = originPos;
    }
}
