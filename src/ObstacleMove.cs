/*
 * Moves or spins an obstacle depending on type. O_MoveTo runs a coroutine that walks the object
 * back and forth between its start and start plus moveDistance. O_MoveRotate turns it a fixed
 * angle each frame, and any other type leaves it still.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleMove : MonoBehaviour
{
    public ObstacleMoveType type;

    Vector2 startVe2;
    Vector2 endVe2;

    Vector3 moveDirection;
    public Vector2 moveDistance = Vector2.zero;
    public float moveSpeed = 0.2f;


    int direction = 1;
    int axis = 0;

    bool isDirection = true;
    // Start is called before the first frame update
    void Start()
    {
        // A zero moveDistance normalizes to zero, so MoveTo then never moves.
        moveDirection = moveDistance.normalized * moveSpeed;
        startVe2 = transform.localPosition;
        endVe2 = startVe2 + moveDistance;
        // The bounce is tested on x, or on y for a purely vertical distance; that axis's sign picks
        // the test.
        if (moveDistance.x == 0)
        {
            axis = 1;
        }
        // isDirection false means the end lies below the start on that axis, so MoveTo flips its
        // comparisons.
        if (moveDistance[axis] < 0)
        {
            isDirection = false;

        }

        switch (type)
        {
            case ObstacleMoveType.O_MoveTo:
                StartCoroutine(MoveTo());
                break;
            case ObstacleMoveType.O_MoveRotate:
                StartCoroutine(MoveRotate());
                break;
            default:
                break;
        }
    }
  




    IEnumerator MoveTo()
    {
        while (true)
        {

            // The step is per frame, not scaled by time, so the speed depends on the frame rate.
            transform.localPosition += moveDirection * moveSpeed * direction;
            if (isDirection)
            {
                if (direction == 1)
                {
                    // The direction turns only after the end is passed. With start x 0 and
                    // distance (3,0), it moves right until x exceeds 3, then left until x drops
                    // below 0.
                    if (transform.localPosition[axis] > endVe2[axis])
                    {
                        direction = -1;

                    }
                }
                if (direction == -1)
                {
                    if (transform.localPosition[axis] < startVe2[axis])
                    {
                        direction = 1;

                    }
                }
            }
            else {
                // These are the mirrored tests for a negative distance: the end is passed when the
                // position drops below it.
                if (direction == 1)
                {
                    if (transform.localPosition[axis] < endVe2[axis])
                    {
                        direction = -1;

                    }
                }
                if (direction == -1)
                {
                    if (transform.localPosition[axis] >  startVe2[axis])
                    {
                        direction = 1;

                    }
                }
            }

            
            yield return null;
        }


    }

    IEnumerator MoveRotate()
    {
        while (true)
        {

            // Rotates moveSpeed degrees about z each frame, with no scaling by frame time.
            transform.Rotate(0, 0, moveSpeed);

            yield return null;
        }


    }
}
