using UnityEngine;

/// <summary>
/// Holds no behaviour; its Start and Update do nothing.
/// </summary>
public class P_TargetMissile : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
