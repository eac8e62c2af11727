/*
 * Animates this RectTransform every frame according to three flags. sizeLerp swings sizeDelta
 * between 0.01 and the original rect size. textLerp swings localScale between 1.3 and the original
 * scale. rotLerp swings Z rotation between 720 degrees and the starting angle. Each effect eases
 * toward its current target with Lerp and swaps target every udateTime seconds. SizeLerp and
 * TextSizeLerp share one timer and one direction flag, so enabling both advances that timer twice
 * per frame.
 */
using UnityEngine;

public class HO_LerpEffect : MonoBehaviour
{

    /// <summary>
    /// Seconds spent heading toward one target before switching to the other.
    /// </summary>
    public float udateTime;
    public GameObject obj;
    public bool sizeLerp;
    public bool rotLerp;
    public bool textLerp;
    public bool radialLerp;
     float rotSpeed;
     float rotZ_Origin;
     float rotZ;

    bool rotateReverse;
    float originRotSpeed = 10f;

    RectTransform mineRect;

    RectTransform mineText;
    float x_Origin;
    float y_Origin;
    float  x_TextOrigin;
    float y_TextOrigin;
    float x_Size;
    float y_Size;
    float x_TextSize;
    float y_TextSize;
  
    public float lerp_Xsize;
    public float lerp_Ysize;

    bool sizeReverse;
    bool radialReverse;

    float currentTimeRot;
    float currentTimeSize;
    float currentTimeRadial;

    /// <summary>
    /// Lerp uses t = lerpInterval * deltaTime, so with 0.02 the gap shrinks by only about 2% per
    /// second at any frame rate.
    /// </summary>
    public float lerpInterval = 0.02f;

    // Use this for initialization
    void Start()
    {
        rotSpeed = originRotSpeed;
       
        mineRect = GetComponent<RectTransform>();
        print("mine 들어가있냐 " + mineRect);

        // Both record the untouched size and scale before Update starts changing them.
        TextLerpSetting();
        SizeLerpSetting();

        // The rest angle in degrees, which RotateLerp eases back to.
        rotZ_Origin = mineRect.eulerAngles.z;
        rotZ = rotZ_Origin;
    }
    
    void TextLerpSetting()
    {
        x_TextOrigin = mineRect.localScale.x;
        y_TextOrigin = mineRect.localScale.y;

        x_TextSize = x_TextOrigin;
        y_TextSize = y_TextOrigin;
    }

    void SizeLerpSetting()
    {
        // Rect size matches sizeDelta only when the anchors are not stretched.
        x_Origin = mineRect.rect.width;
        y_Origin = mineRect.rect.height;

        x_Size = x_Origin;
        y_Size = y_Origin;

    }
    // Update is called once per frame
    void Update()
    {
        if (true == sizeLerp)
        {
            SizeLerp();
        }

        if (true == rotLerp)
        {
            RotateLerp();
        }


        if (true == textLerp)
        {
            TextSizeLerp();
        }
    }

    void SizeLerp()
    {
        currentTimeSize += Time.deltaTime;
                
        // Flips direction and restarts the timer once udateTime has passed.
        if (currentTimeSize > udateTime)
        {
            sizeReverse = !sizeReverse;
            currentTimeSize = 0f;
        }
        
        if (sizeReverse == false) 
        {
            // Shrinks toward 0.01 rather than 0.
            x_Size = Mathf.Lerp(x_Size, 0.01f, lerpInterval * Time.deltaTime);
            y_Size = Mathf.Lerp(y_Size, 0.01f , lerpInterval * Time.deltaTime);
        }
        else if (sizeReverse == true)
        {
            x_Size = Mathf.Lerp(x_Size, x_Origin, lerpInterval * Time.deltaTime);
            y_Size = Mathf.Lerp(y_Size, y_Origin, lerpInterval * Time.deltaTime);

        }
        mineRect.sizeDelta = new Vector2(x_Size, y_Size);
    }


    void TextSizeLerp()
    {
        currentTimeSize += Time.deltaTime;

        if (currentTimeSize > udateTime)
        {
            sizeReverse = !sizeReverse;
            currentTimeSize = 0f;
        }

        if (sizeReverse == false)
        {
            // 1.3 is an absolute scale, not a multiple of the original.
            x_TextSize = Mathf.Lerp(x_TextSize, 1.3f, lerpInterval * Time.deltaTime);
            y_TextSize = Mathf.Lerp(y_TextSize, 1.3f, lerpInterval * Time.deltaTime);
        }
        else if (sizeReverse == true)
        {
            x_TextSize = Mathf.Lerp(x_TextSize, x_TextOrigin, lerpInterval * Time.deltaTime);
            y_TextSize = Mathf.Lerp(y_TextSize, y_TextOrigin, lerpInterval * Time.deltaTime);

        }

        mineRect.localScale = new Vector3(x_TextSize, y_TextSize, 1);
        
    }

    private void RotateLerp()
    {
        currentTimeRot += Time.deltaTime;

        if (currentTimeRot > udateTime)
        {
            rotateReverse = !rotateReverse; 
            currentTimeRot = 0f;
        }

        if (rotateReverse == false)
        {
            // The target is 720 degrees, so rotZ keeps winding forward; Euler accepts any degree
            // value.
            rotZ = Mathf.Lerp(rotZ, 720f, lerpInterval * Time.deltaTime);
        }
        else if (rotateReverse == true)
        {
            rotZ = Mathf.Lerp(rotZ, rotZ_Origin, lerpInterval * Time.deltaTime);

        }

        // Sets world rotation, so X and Y rotation inherited from the parent are overwritten.
        mineRect.rotation = Quaternion.Euler(0f, 0f, rotZ);
    }


}
