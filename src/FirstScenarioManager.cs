/*
 * Loads the CharacterSelect scene when its button handler runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FirstScenarioManager : MonoBehaviour
{
    public void OnClickNextScene()
    {
        SceneManager.LoadScene("CharacterSelect");
    }
}
