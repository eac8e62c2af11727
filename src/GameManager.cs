/*
 * Runs one timed stage and its handoff to the next scene. Start clears the stored GameTime, then
 * LoadCharacter picks the player sprite from the CharIndex and WeaponIndex that character select
 * saved. Update advances a stage clock and raises the shared static Player.level as it passes 30
 * and 90 seconds. After 145 seconds it deactivates the enemy manager, and past 150 it sets level 4
 * and starts PlayNextScene. That coroutine freezes the player's scripts and saves score, weapon
 * level and elapsed time to PlayerPrefs. It then flies the player upward and loads scene 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake; a later instance leaves it pointing at the first.
    /// </summary>
    public static GameManager Instance = null;

    
    /// <summary>
    /// Seconds since this stage began; Update keeps adding to it during the exit sequence as well.
    /// </summary>
    public float currentTime = 0;
    int char_Index;                     // 선택된 캐릭터의 index
    [HideInInspector]
    public Image playerImage;
    int weapon_Index;                   // 선택된 무기의 index
    GameObject player;
    public Sprite weaponImage;                 // 선택된 무기의 sprite
    public float gameTime;

    void Awake()
    {
        // Player.level is static and keeps the last run's value, so every stage starts back at level
        // 1 before any Start reads it.
        Player.level = 1;

        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        player = GameObject.Find("Player");       
        // Cleared at stage start; PlayNextScene writes this stage's value just before leaving.
        PlayerPrefs.SetFloat("GameTime", 0);
        LoadCharacter();
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        // Branches are checked from the latest mark down, so each frame applies one stage: at 100
        // s only the level-3 branch runs, and between 145 and 150 the level stays at 3.
        if (currentTime > 150)
        {
            // Level 4 doubles as a done flag: it is set on the first frame past 150, so the score
            // is saved and PlayNextScene started only once.
            if (Player.level < 4)
            {
                Player.level = 4;
                player.GetComponent<PlayerFire>().StopAllCoroutines();
                PlayerPrefs.SetInt("CurScore", ScoreManager.instance.Score);
                StartCoroutine("PlayNextScene");
            }
        }
        else if (currentTime > 145)
        {
            // Find cannot see inactive objects, so the manager is reached through its Instance.
            EnemyManager.Instance.gameObject.SetActive(false);
        }
        else if (currentTime > 90)
        {
            Player.level = 3;
        }
        else if (currentTime > 30)
        {
            Player.level = 2;
        }
    }
    // 게임 종료
    IEnumerator PlayNextScene()
    {
        // 캐릭터 코드 비활성화 후
        player.GetComponent<CapsuleCollider>().enabled = false;
        // The player's input, firing and animation scripts are switched off while the results
        // show.
        player.GetComponent<Player>().enabled = false;
        player.GetComponent<PlayerFire>().enabled = false;
        player.GetComponent<PlayerAnimation>().enabled = false;
        // Disabling PlayerFire does not clear its fields, so Weapon still holds the level reached.
        PlayerPrefs.SetInt("WeaponLV", player.GetComponent<PlayerFire>().Weapon);

        // 결과 창 뜨는 시간
        yield return new WaitForSeconds(3);

        // 그 다음 화면으로 자동 이동
        Vector3 goal = player.transform.position + Vector3.up * 21;

        // 배경 스피드 조절하고 -> 배경선 사라지면
        GameObject.Find("BG").GetComponent<BG>().speed = 0.3f;

        // 캐릭터 움직임 해주고
        player.GetComponent<PlayerAnimation>().animChangeTime = 0.2f;
        player.GetComponent<PlayerAnimation>().enabled = true;

        // 위로 일정 거리만큼 이동
        while ((player.transform.position - goal).sqrMagnitude > 0.5f)
        {
            // At 5 units per second the 21-unit climb takes about 4 seconds; the loop ends once
            // the player is within about 0.71 units (√0.5) of goal.
            player.transform.position += 5 * Vector3.up * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        GameObject.Find("Canvas").transform.Find("NextScenePanel").gameObject.SetActive(true);
        yield return new WaitForSeconds(5.0f);
        // currentTime kept running through the 3 s wait, the climb and the 5 s pause, so the
        // stored time is about 150 + 12 = 162 s rather than 150.
        PlayerPrefs.SetFloat("GameTime", currentTime);
        // Scene 3 is a build index; ScenarioManager.SaveGameTime reads the GameTime key back.
        SceneManager.LoadScene(3);
    }
    // 캐릭터 + 무기 불러오는 작업, 이미지 생성
    void LoadCharacter()
    {
        playerImage = GameObject.Find("Img_Player").GetComponent<Image>();
        // Both default to 0 when character select never saved them; values outside 0–2 match no
        // case and leave the sprite unchanged.
        char_Index = PlayerPrefs.GetInt("CharIndex", 0);
        weapon_Index = PlayerPrefs.GetInt("WeaponIndex", 0);

        // Example: CharIndex 1 and WeaponIndex 2 load character2/ch2_weapon3.
        switch (char_Index)
        {
            case 0:
                switch (weapon_Index)
                {
                    case 0:
                        playerImage.overrideSprite = Resources.Load<Sprite>("ImageResources/Character/character1/ch1_weapon1");
                        break;
                    case 1:
                        playerImage.overrideSprite = Resources.Load<Sprite>("ImageResources/Character/character1/ch1_weapon2");
                        break;
                    case 2:

                        playerImage.overrideSprite = Resources.Load<Sprite>("ImageResources/Character/character1/ch1_weapon3");
                        break;
                }
                break;

            case 1:
                switch (weapon_Index)
                {
                    case 0:
                        playerImage.overrideSprite = Resources.Load<Sprite>("ImageResources/Character/character2/ch2_weapon1");
                        break;
                    case 1:
                        playerImage.overrideSprite = Resources.Load<Sprite>("ImageResources/Character/character2/ch2_weapon2");
                        break;
                    case 2:
                        playerImage.overrideSprite = Resources.Load<Sprite>("ImageResources/Character/character2/ch2_weapon3");
                        break;
                }
                break;
            case 2:
                switch (weapon_Index)
                {
                    case 0:
                        playerImage.overrideSprite = Resources.Load<Sprite>("ImageResources/Character/character3/ch3_weapon1");
                        break;
                    case 1:
                        playerImage.overrideSprite = Resources.Load<Sprite>("ImageResources/Character/character3/ch3_weapon2");
                        break;
                    case 2:
                        playerImage.overrideSprite = Resources.Load<Sprite>("ImageResources/Character/character3/ch3_weapon3");
                        break;
                }
                break;
        }
    }

    public void LoadWeapon()
    {
        // Same lookup as LoadCharacter, but it reads from the Weapon folder into the public
        // weaponImage; an index outside 0–2 leaves weaponImage as it was.
        char_Index = PlayerPrefs.GetInt("CharIndex", 0);
        weapon_Index = PlayerPrefs.GetInt("WeaponIndex", 0);

        switch (char_Index)
        {
            case 0:
                switch (weapon_Index)
                {
                    case 0:
                        print("c1w1");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch1_weapon1");
                        print("weaponImage c게임매니저 : " + weaponImage);
                        break;
                    case 1:
                        print("c1w2");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch1_weapon2");
                        break;
                    case 2:
                        print("c1w3");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch1_weapon3");
                        break;
                }
                break;

            case 1:
                switch (weapon_Index)
                {
                    case 0:
                        print("c2w1");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch2_weapon1");
                        break;
                    case 1:
                        print("c2w2");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch2_weapon2");
                        break;
                    case 2:
                        print("c2w3");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch2_weapon3");
                        break;
                }
                break;
            case 2:
                switch (weapon_Index)
                {
                    case 0:
                        print("c3w1");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch3_weapon1");
                        break;
                    case 1:
                        print("c3w2");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch3_weapon2");
                        break;
                    case 2:
                        print("c3w3");
                        weaponImage = Resources.Load<Sprite>("ImageResources/Weapon/ch3_weapon3");
                        break;
                }
                break;
        }
    }

    void SendWeaponImage(Sprite img)
    {
        // Looks the Player object up by name on each call instead of using the cached player
        // field.
        GameObject.Find("Player").GetComponent<PlayerFire>().weaponImage = img;
    }
}
