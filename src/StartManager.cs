/*
 * Loads the scene at build index 1 when its click handler runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartManager : MonoBehaviour
{
    public void OnClickNextScnene()
    {                        
        SceneManager.LoadScene(1);            
   
    }
}
