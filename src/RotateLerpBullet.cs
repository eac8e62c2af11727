/*
 * Spins a bullet's first child toward a fixed total angle, easing in smaller steps as it
 * approaches. Start records the grandchild's starting z angle and turns theNumOfRot from turns
 * into degrees. OnEnable resets the angle to that start so a reused bullet spins again.
 */
using UnityEngine;

public class RotateLerpBullet : MonoBehaviour
{    
    private float originRotSpeed = 10f;    
    private float rotSpeed;
    private float rotZ_Origin;
    private float rotZ;
    private bool rotateReverse;
    private float currentTimeRot;

    public int theNumOfRot = 1;
    public float lerpInterval = 0.02f;
    public float udateTime;
    
    private void OnEnable()
    {        
        rotZ = rotZ_Origin;
    }

    void Start()
    {        
        rotSpeed = originRotSpeed;
        rotZ_Origin = transform.GetChild(0).GetChild(0).eulerAngles.z;

        rotZ = rotZ_Origin;
        // One turn becomes 360 degrees; Start runs once per component, so the conversion is not
        // repeated on re-enable.
        theNumOfRot *= 360;
    }

    // Update is called once per frame
    void Update()
    {
        OneRotateLerp();
    }
    
    void OneRotateLerp()
    {        
        // Moves a fraction lerpInterval*deltaTime of the remaining gap each frame: 0.02 at 60 fps
        // is about 0.0003, so the spin is gradual.
        rotZ = Mathf.Lerp(rotZ, theNumOfRot, lerpInterval * Time.deltaTime);
        transform.GetChild(0).rotation = Quaternion.Euler(0, 0, rotZ);
    }

    void RotateLerp()
    {
        currentTimeRot += Time.deltaTime;

        if(currentTimeRot > udateTime)
        {
            rotateReverse = !rotateReverse;
            currentTimeRot = 0;
        }

        if(rotateReverse == false)
        {                        
            rotZ = Mathf.Lerp(rotZ, 720, lerpInterval * Time.deltaTime);        
        }
        else if(rotateReverse == true)
        {            
            rotZ = Mathf.Lerp(rotZ, rotZ_Origin, lerpInterval * Time.deltaTime);    
        }

        transform.GetChild(0).GetChild(0).rotation = Quaternion.Euler(0, 0, rotZ * Time.deltaTime);        
    }
}
