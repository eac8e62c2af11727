/*
 * Keeps a static reference to its first instance and loads build-index scene 0 on the first frame
 * Fire1 is pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverManager : MonoBehaviour
{   
    string[] playerRec = new string[4];
    List<playerRecord> pr = new List<playerRecord>();
    List<string> playerRank = new List<string>();
    public static GameOverManager Instance = null;

    struct playerRecord
    {
        public int score;
        public string name;
        public string time;
    }

    private void Awake()
    {
        // Only the first instance registers; later ones leave Instance unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            SceneManager.LoadScene(0);
        }
    }
}
