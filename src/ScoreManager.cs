/*
 * Keeps the current and best scores on screen and in PlayerPrefs, and raises the shared player
 * level as enemies are scored. The Main scene starts at zero, while other scenes continue from the
 * saved CurScore. Every new best is written to MaxScore at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreManager : MonoBehaviour
{
    private int score;
    private int maxScore;    

    GameObject player;
    public Text currentTextScore;
    public Text maxTextScore;

    public Text currentLevel;
    private int countEnemy;

    /// <summary>
    /// Set by the first instance to wake, as in PlayerHealth.
    /// </summary>
    public static ScoreManager instance;

    public int M1_EnemyScore = 50;
    public int M2_EnemyScore = 300;
    public int BossScore = 10000;

    public int Score
    {
        get => score;
        set
        {
            score = value;

            // Only a strictly higher score becomes the new best and is saved.
            if (score > maxScore)
            {   
                maxScore = score;            
                maxTextScore.text = "Max Score  : " + maxScore;
                PlayerPrefs.SetInt("MaxScore", maxScore);
            }

            currentTextScore.text = "Score  : " + score;
        }
    }

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {   
        player = GameObject.Find("Player");

        if(SceneManager.GetActiveScene().name == ("Main"))
        {
            PlayerPrefs.SetInt("CurScore", 0);
            score = PlayerPrefs.GetInt("CurScore", 0);
        }
        else
        {
            score = PlayerPrefs.GetInt("CurScore", 0);            
        }
        
        maxScore = PlayerPrefs.GetInt("MaxScore", 0);
        
        currentTextScore.text = "SCORE  : " + score;
        maxTextScore.text = "Max Score  : " + maxScore;

        currentLevel.text = "Lv : " + Player.level;
        
    }

    public void SetScore(int value)
    {
        countEnemy++;

        // Every tenth call raises Player.level by one, whatever the score passed in.
        if(countEnemy == 10)
        {
            Player.level++;            
            currentLevel.text = "Lv : " + Player.level;
            countEnemy = 0;
        }

        // value replaces the score rather than adding to it, so callers pass the new total.
        score = value;   

        if (score > maxScore)
        {   
            maxScore = score;            
            maxTextScore.text = "Max Score  : " + maxScore;
            PlayerPrefs.SetInt("MaxScore", maxScore);
        }

        currentTextScore.text = "SCORE  : " + score;
    }
}
