/*
 * Fills a two-row ranking from the saved current score, best score and play time, then returns to
 * the first scene on a click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreSetManager : MonoBehaviour
{
    public Text[] first;
    public Text[] second;

    private int score;
    private int maxScore;
    private float gameTime;

    // Start is called before the first frame update
    void Start()
    {
        // Each array lists the Text components under its row object in hierarchy order; indexes 1
        // to 3 are used.
        first = GameObject.Find("Horizon_1st").GetComponentsInChildren<Text>();
        second = GameObject.Find("Horizon_2nd").GetComponentsInChildren<Text>();

        score = PlayerPrefs.GetInt("CurScore", 0);
        maxScore = PlayerPrefs.GetInt("MaxScore", 0);
        gameTime = PlayerPrefs.GetFloat("GameTime", 0.0f);
        

        // A tie puts the player in the first row; the time is shown only beside the player's own
        // score.
        if(score >= maxScore)
        {
            first[1].text = ""+score;
            first[2].text = "You!!";
            first[3].text = "" + gameTime;

            second[1].text = "" + maxScore;
            second[2].text = "Handsome Guy";
        }
        else
        {
            first[1].text = ""+maxScore;
            first[2].text = "Handsome Guy";
            first[3].text = "...";

            second[1].text = "" + score;
            second[2].text = "You!!";
            second[3].text = "" + gameTime;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            SceneManager.LoadScene(0);
        }
    }
}
