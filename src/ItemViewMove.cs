/*
 * Moves an item in world space inside a fixed box. Each axis reverses when the object's position
 * passes the box edge, and the item turns slowly about Y and Z.
 */
using UnityEngine;

public class ItemViewMove : MonoBehaviour
{
    float maxLeft;
    float maxRight;
    float maxTop;
    float maxBottom;
    
    public float moveSpeed = 2f;

    Vector3 dir;
    bool leftMove;
    bool downMove;
    RectTransform imgTransform;

    // Use this for initialization
    void Start()
    {
        imgTransform = GetComponent<RectTransform>();

        // World-unit box: x from -4.5 to 4.5, y from -8.5 to 10.5.
        maxLeft = -4.5f;
        maxRight = 4.5f;
        maxTop = 10.5f;
        maxBottom = -8.5f;

        dir = transform.right;

        // Degrees per second once scaled in Rotate: at 1 degree per second a full turn takes 360
        // seconds.
        ran_rotSpeed = Random.Range(0.005f, 1f);
    }

    float mx = 1f;
    float my = 1f;

    float ran_rotSpeed;
    // Update is called once per frame
    void Update()
    {
        MovingInScreen();

        Rotate();
    }

    void MovingInScreen()
    {
        Vector3 pos = transform.position;

        //왼쪽 오른쪽 다 이게를 적용시킨다

        if (transform.position.x > maxRight)
        {
            // Tests the object's centre, so up to half the item can pass the bound before it
            // turns.
            leftMove = true;
        }
        else if (transform.position.x < maxLeft)
        {
            leftMove = false;
        }

        if (leftMove == true)
        {
            // With moveSpeed 2, crossing from -4.5 to 4.5 takes 4.5 seconds.
            pos.x -= mx * moveSpeed * Time.deltaTime;
            transform.position = pos;
        }
        else
        {
            pos.x += mx * moveSpeed * Time.deltaTime;
            transform.position = pos;
        }

        // Tested against the x-updated position; the y bounds are independent of x.
        if (transform.position.y > maxTop)
        {
            downMove = true;
        }
        else if (transform.position.y < maxBottom)
        {
            downMove = false;
        }

        if (downMove == true)
        {
            pos.y -= my * moveSpeed * Time.deltaTime;
            transform.position = pos;
        }
        else
        {
            pos.y += my * moveSpeed * Time.deltaTime;
            transform.position = pos;
        }
    }

    private void Rotate()
    {
        transform.Rotate(0f, ran_rotSpeed * Time.deltaTime, ran_rotSpeed * Time.deltaTime);
    }

}
