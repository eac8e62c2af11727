/*
 * Defines an empty component whose Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossGameManger : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
