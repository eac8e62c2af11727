/*
 * Tracks the player's HP, shows a temporary HP bar after each change and restarts the scene when
 * HP runs out. Writes go through PlayerHP, which starts a bar animation on every change. At zero
 * or below, it disables player control and firing, shows the game-over object and reloads the
 * active scene after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static PlayerHealth Instance;
    public int maxHP = 10;
    public int currentHP;
    public Text hpText;

    public GameObject gameOver;
    GameObject player;

    public Image hpBar;
    public GameObject hpDisplay;

    /// <summary>
    /// Number of bar animations still running; only the last to finish hides the display.
    /// </summary>
    private int atkCount;

    public int PlayerHP
    {
        get => currentHP;
        set
        {
            currentHP = value;
            StartCoroutine("HpBarControl");            

            if (currentHP <= 0)
            {   
                GameObject gameObj = GameObject.Find("Player");

                gameObj.GetComponent<Player>().enabled = false;
                gameObj.GetComponent<PlayerFire>().enabled = false;
                gameOver.SetActive(true);
                StopCoroutine(GameOver());
                StartCoroutine(GameOver());

                Debug.Log("Game Over");
            }
        }
    }

    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        } 
    }

    void Start() 
    {
        player = GameObject.Find("Player");
        currentHP = maxHP;

        hpDisplay = GameObject.Find("Player").transform.Find("HUD").Find("HpDisplay").gameObject;

        hpText.text = "HP x " + currentHP;        
    }

    IEnumerator HpBarControl()
    {
        atkCount++;
        hpDisplay.SetActive(true);
        
        float currentTime = 0;

        while(currentTime < 2)
        {
            currentTime += Time.deltaTime;
            // The factor grows to 1 over the two seconds, so the bar eases to the target and
            // ends on it.
            hpBar.fillAmount = Mathf.Lerp(hpBar.fillAmount, (currentHP / (float)maxHP), currentTime / 2);
            yield return new WaitForEndOfFrame();
        }

        // Example: hits at 0 s and 0.5 s raise the count to 2. The first run ends with 2, drops to
        // 1 and keeps the display up; the second ends with 1 and hides it.
        if(atkCount >= 2)
        {
            atkCount--;
            yield break;
        }
        atkCount--;
        hpDisplay.SetActive(false);
        
    }

    IEnumerator GameOver()
    {
        player.GetComponent<Player>().enabled = false;
        player.GetComponent<PlayerFire>().enabled = false;

        yield return new WaitForSeconds(3);
        
        Scene scene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(scene.name);
    }
}
