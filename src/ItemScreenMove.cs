/*
 * Bounces a UI element around the screen and spins it. The horizontal and vertical directions each
 * reverse when the matching edge crosses the screen bounds read in Start.
 */
using UnityEngine;

public class ItemScreenMove : MonoBehaviour
{
    float maxWidth;
    float maxHeight;
    
    Vector3 dir;
    bool leftMove;
    bool downMove;
    RectTransform imgTransform;
    
    public float moveSpeed = 5f;
    void Start ()
	{
		imgTransform = GetComponent<RectTransform> ();
		// Bounds are read once, so later screen resizes are not picked up.
		maxWidth = Screen.width;
		maxHeight = Screen.height;
		
		dir = transform.right;
	    // Degrees per frame, not per second: 0.5 at 60 fps turns 30 degrees a second.
	    ran_rotSpeed = Random.Range(0.005f, 1f);
	}

    float mx = 1f;
    float my = 1f;

    float ran_rotSpeed;

	void Update ()
	{
		MovingInScreen ();	
		Rotate ();
    }

	void MovingInScreen ()
	{
		//imgTransform.position.x 이걸로 찍은값은 transform을 기준으로 한것이다 width, height
		//이미지 오른쪽 끝 x좌표 - 이미지 왼쪽 x좌표 <= 이미지 x길이
	    float myWidth_Left = imgTransform.position.x - imgTransform.rect.width / 2;
		// Edges assume the pivot sits at the rect's centre.
		float myWidth_Right = imgTransform.position.x + imgTransform.rect.width / 2;

		float myHeight_Bottom = imgTransform.position.y - imgTransform.rect.height / 2;
		float myHeight_Top = imgTransform.position.y + imgTransform.rect.height / 2;

		Vector3 pos = transform.position;

        //왼쪽 오른쪽 다 이게를 적용시킨다

        if (myWidth_Right > maxWidth)
		{
			// Direction changes only when an edge crosses a bound and holds between crossings.
			leftMove = true;
		} else if (myWidth_Left < 0f)
		{
			leftMove = false;
		}

		if (leftMove == true)
		{
			// Moves moveSpeed units per second; mx and my are fixed at 1.
			pos.x -= mx * moveSpeed * Time.deltaTime;
			transform.position = pos;
		} else
		{
			pos.x += mx * moveSpeed * Time.deltaTime;
			transform.position = pos;
		}

		if (myHeight_Top > maxHeight)
		{
			downMove = true;
		} else if (myHeight_Bottom < 0)
		{
			downMove = false;
		}

		if (downMove == true)
		{
			pos.y -= my * moveSpeed * Time.deltaTime;
			transform.position = pos;
		} else
		{
			pos.y += my * moveSpeed * Time.deltaTime;
			transform.position = pos;
		}
	}

    /// <summary>
    /// Not scaled by deltaTime, so spin speed follows the frame rate.
    /// </summary>
    private void Rotate()
    {
        transform.Rotate(0f, 0f, ran_rotSpeed);
    }

}
