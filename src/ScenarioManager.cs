/*
 * Directs the boss stage's opening and clearing. Start caches the player, the boss and the START
 * and CLEAR banner texts by object name, then runs StartScenario. That coroutine keeps the player
 * and boss scripts off while the player rises into place, the camera shakes, the boss change plays
 * and the START banner slides in, and then turns them all back on. GameClearCoroutine runs the
 * CLEAR banner and loads scene 4. Update counts seconds in this scene for SaveGameTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScenarioManager : MonoBehaviour
{
    public static ScenarioManager Instance = null;

    GameObject player;
    GameObject boss;

    /// <summary>
    /// Seconds since this scene loaded, which SaveGameTime adds to the stored GameTime.
    /// </summary>
    float currentTime ;

    RectTransform txt_Obj;
    Text gameStart;
    Text gameStart_bg;

    RectTransform txt_Obj2;
    Text gameClear;
    Text gameClear_bg;
    

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    void Start()
    {
        PlayerPrefs.GetFloat("GameTime", 500f);
        player = GameObject.Find("Player");
        boss = GameObject.Find("Boss");
        txt_Obj = GameObject.Find("obj_GameStart").GetComponent<RectTransform>();
        gameStart = GameObject.Find("Lb_GameStart").GetComponent<Text>();
        gameStart_bg = GameObject.Find("Lb_GameStartBG").GetComponent<Text>();

        txt_Obj2 = GameObject.Find("obj_GameClear").GetComponent<RectTransform>();
        gameClear = GameObject.Find("Lb_GameClear").GetComponent<Text>();
        gameClear_bg = GameObject.Find("Lb_GameClearBG").GetComponent<Text>();
        StartCoroutine(StartScenario());
    }

    void Update()
    {
        currentTime += Time.deltaTime;
    }
    public float SaveGameTime()
    {
        // GetFloat returns 0 when the key is missing. Example: 162 stored plus 40 s here gives
        // 202.
        return PlayerPrefs.GetFloat("GameTime") + currentTime;
    }
    IEnumerator StartScenario()
    {
        player.GetComponent<Player>().enabled = false;
        player.GetComponent<PlayerFire>().enabled = false;
        boss.GetComponent<Boss>().enabled = false;
        boss.GetComponent<BossFire>().enabled = false;
        // 플레이어 올라옴
        Vector3 pos = new Vector3(0, -6, 0);
        // Moves straight up at 3 units per second until within about 0.71 units (√0.5) of (0, -6,
        // 0), so the loop only ends if the player starts below that point on the same x and z.
        while ((player.transform.position - pos).sqrMagnitude > 0.5f)
        {
            player.transform.position += 3 * Vector3.up * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        player.GetComponent<PlayerAnimation>().enabled = false;

        yield return new WaitForSeconds(2.0f);
        // 보스 등장 연출 - 카메라 흔들림
        Camera.main.GetComponent<BO_CamMove>().CamShake(3);
        // 보스 체인지
        StartCoroutine(boss.GetComponent<Boss>().ChangingMe());
        // 시간 지남
        yield return new WaitForSeconds(10.0f);
        // 움직임
        Vector3 posY = txt_Obj.position;
        // The target is the banner's current position with y halved; for example, y 1080 becomes
        // 540.
        posY.y /= 2;
        // 텍스트 올라오게
        while ((txt_Obj.position - posY).sqrMagnitude > 0.5f)
        {
            // Using deltaTime as the Lerp factor covers a small share of the remaining gap each
            // frame, so the banner eases in until the 0.5 squared-distance test ends the loop.
            txt_Obj.position = Vector3.Lerp(txt_Obj.position, posY, 1 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        gameStart.text = "S T A R T";
        gameStart_bg.text = "S T A R T";
        gameStart.transform.GetComponent<HO_LerpEffect>().enabled = true;
        gameStart_bg.transform.GetComponent<HO_LerpEffect>().enabled = true;

        // The START banner stays on screen for one second before its container is hidden.
        yield return new WaitForSeconds(1.0f);
        // 텍스트 비활성화
        txt_Obj.gameObject.SetActive(false);

        // 캐릭터 코드 활성화
        player.GetComponent<PlayerAnimation>().enabled = true;
        player.GetComponent<Player>().enabled = true;
        player.GetComponent<PlayerFire>().enabled = true;
        boss.GetComponent<Boss>().enabled = true;
        boss.GetComponent<BossFire>().enabled = true;
    }

    public void GameClearCoroutine()
    {
        // Started by name, so a second call stops the running one before starting again.
        StopCoroutine("GameClear");
        StartCoroutine("GameClear");
    }

    IEnumerator GameClear()
    {
        Vector3 posY = txt_Obj2.position;
        posY.y /= 2;

        // Only firing stops; the Player script stays enabled while the banner slides in.
        player.GetComponent<PlayerFire>().enabled = false;

        // 텍스트 올라오게
        while ((txt_Obj2.position - posY).sqrMagnitude > 0.5f)
        {
            txt_Obj2.position = Vector3.Lerp(txt_Obj2.position, posY, 1 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        gameClear.text = "C L E A R";
        gameClear_bg.text = "C L E A R";
        gameClear.transform.GetComponent<HO_LerpEffect>().enabled = true;
        gameClear_bg.transform.GetComponent<HO_LerpEffect>().enabled = true;

        yield return new WaitForSeconds(3.0f);
        // Scene 4 is a build index, the same one GameOverPanel loads.
        SceneManager.LoadScene(4);
    }
}
