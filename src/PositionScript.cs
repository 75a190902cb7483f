/*
 * Places an object within bounds and moves it to random new spots, either instantly or step by
 * step over frames; ObjManagerScript's basket uses it this way. Start fixes the horizontal
 * half-range PositionX from the starting x, then deactivates the object until something activates
 * it. MoveToRandomPosition picks a target and, for a smooth move, sets MoveToNewPos so Update can
 * step toward it. On arrival, or at once for an instant move, it calls
 * ObjManagerScript.ProcessInGameObjects.
 */
using UnityEngine;

public class PositionScript : MonoBehaviour
{
    public float HeightMin;
    public float HeightMax;
    public float MoveSteps;
    private float targetX;
    private float targetY;
    private float stepX;
    private float stepY;

    // Start is called before the first frame update
    void Start()
    {
        //to prevent having to scale up camera far too much, I'll offset the initial position so frustum of camera will cover it entirely this way 
        if (transform.position.x > 0)
        {
            transform.position = new Vector3(transform.position.x - MainGameScript.ScriptObject.CameraOffsetX, transform.position.y, transform.position.z);
        }
        else if(transform.position.x < 0)
        {
            transform.position = new Vector3(transform.position.x + MainGameScript.ScriptObject.CameraOffsetX, transform.position.y, transform.position.z);
        }
        // PositionX is the half-width of the horizontal range, used here and by the basket's
        // side-to-side oscillation; an object that starts at x 0 gets a range of zero.
        PositionX = Mathf.Abs(transform.position.x);
        MoveToNewPos = false;
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(MoveToNewPos)
        {
            // The swipe-disabled indicator is shown on every frame of the move.
            UIScript.ScriptObject.GameplayUI.SwipeDisabledIndicator.SetActive(true);
            float newX = transform.position.x;
            float newY = transform.position.y;
            // Each axis moves by its fixed step and is clamped to the target, so it never
            // overshoots and lands exactly on it, which keeps the equality check below reliable.
            if(newX > targetX)
            {
                newX -= stepX;
                if(newX < targetX)
                {
                    newX = targetX;
                }
            }
            else if(newX < targetX)
            {
                newX += stepX;
                if (newX > targetX)
                {
                    newX = targetX;
                }
            }

            if (newY > targetY)
            {
                newY -= stepY;
                if (newY < targetY)
                {
                    newY = targetY;
                }
            }
            else if (newY < targetY)
            {
                newY += stepY;
                if (newY > targetY)
                {
                    newY = targetY;
                }
            }

            // z is forced to 0 whatever it was before.
            transform.position = new Vector3(newX, newY, 0);

            if(newX == targetX && newY == targetY)
            {
                MoveToNewPos = false;
                UIScript.ScriptObject.GameplayUI.SwipeDisabledIndicator.SetActive(false);
                ObjManagerScript.ScriptObject.ProcessInGameObjects();
            }
        }
    }

    public float PositionX
    {
        get;
        set;
    }

    public bool MoveToNewPos
    {
        get;
        set;
    }
    
    /// <summary>
    /// Picks a target and either jumps there or starts a stepped move.
    /// </summary>
    public void MoveToRandomPosition(bool instantMove)
    {
        //generate random X
        float newPosX = 0.0f;
        // The new x lands on the opposite side of centre: from x 2 with PositionX 3 it is drawn
        // from -3 to 0, and from exactly 0 from anywhere in -3 to 3.
        if(transform.position.x > 0)
        {
            newPosX = Random.Range(-1f * PositionX, 0);
        }
        else if(transform.position.x < 0)
        {
            newPosX = Random.Range(0, PositionX);
        }
        else
        {
            newPosX = Random.Range(-1f * PositionX, PositionX);
        }
        //generate random Y
        float newPosY = Random.Range(HeightMin, HeightMax);
        if (instantMove)
        {
            transform.position = new Vector3(newPosX, newPosY, 0);
            ObjManagerScript.ScriptObject.ProcessInGameObjects();
        }
        else
        {
            targetX = newPosX;
            targetY = newPosY;
            // Steps split each distance into MoveSteps equal parts so both axes arrive together,
            // e.g. x 2 to -1 with MoveSteps 30 moves 0.1 per frame over 30 frames.
            stepX = Mathf.Abs((transform.position.x - targetX) / MoveSteps);
            stepY = Mathf.Abs((transform.position.y - targetY) / MoveSteps);
            MoveToNewPos = true;
        }
    }
}
