/*
 * Turns touch drags and keyboard axes into one four-way move direction that the game polls.
 * LeanTouch finger events, subscribed in Start and removed in OnDestroy, write lastSwipeDirection.
 * GetPlayerInputDirection returns and clears that value once per read, and falls back to the
 * Vertical and Horizontal axes when no swipe is pending. Lifting a finger drops any unread
 * direction.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Lean;

public class InputManager : MonoBehaviour 
{
    public static InputManager instance;

    public UnitMoveDirection lastSwipeDirection = UnitMoveDirection.None;
    public UnitMoveDirection lastMoveDirection = UnitMoveDirection.None;

    public float testThreshod = 10;

	/// <summary>
	/// Keeps the first instance as the shared one; any later copy destroys its GameObject.
	/// </summary>
	void Awake ()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
	// Use this for initialization
	void Start () 
    {
        LeanTouch.OnFingerUp += OnFingerUp;
        LeanTouch.OnFingerDrag += OnFingerDrag;
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    void OnDestroy ()
    {
        LeanTouch.OnFingerUp -= OnFingerUp;
        LeanTouch.OnFingerDrag -= OnFingerDrag;
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    public void OnFingerTap(LeanFinger finger)
    {

    }

    public void OnFingerUp(LeanFinger finger)
    {
        lastSwipeDirection = UnitMoveDirection.None;
    }

    public void OnFingerDrag(LeanFinger finger)
    {
        lastSwipeDirection = UnitMoveDirection.None;

        // Drags whose scaled per-frame movement is at or below testThreshod leave the direction at
        // None.
        if (finger.ScaledDeltaScreenPosition.magnitude > testThreshod)
        {
            Vector2 directionVector = finger.ScaledDeltaScreenPosition;

            // Later checks overwrite earlier ones, so a vertical result wins over a horizontal
            // one. Positive x gives Left and negative x gives Right. For example, (10, 0) ends as
            // Left, (-10, 0) as Right, (0, 10) as Up, and an exact diagonal (5, 5) stays Left.
            if (directionVector.x > -Mathf.Abs(directionVector.y))
            {
                lastSwipeDirection = UnitMoveDirection.Left;
            }
            if (directionVector.x < Mathf.Abs(directionVector.y))
            {
                lastSwipeDirection = UnitMoveDirection.Right;
            }
            if (directionVector.y < -Mathf.Abs(directionVector.x))
            {
                lastSwipeDirection = UnitMoveDirection.Down;
            }
            if (directionVector.y > Mathf.Abs(directionVector.x))
            {
                lastSwipeDirection = UnitMoveDirection.Up;
            }
        }
    }

    /// <summary>
    /// Uses the same classification as OnFingerDrag but has no threshold, so even a tiny delta sets
    /// a direction.
    /// </summary>
    public void OnDrag(Vector2 dragDelata)
    {
        lastSwipeDirection = UnitMoveDirection.None;

        Vector2 directionVector = dragDelata;

        if (directionVector.x > -Mathf.Abs(directionVector.y))
        {
            lastSwipeDirection = UnitMoveDirection.Left;
        }
        if (directionVector.x < Mathf.Abs(directionVector.y))
        {
            lastSwipeDirection = UnitMoveDirection.Right;
        }
        if (directionVector.y < -Mathf.Abs(directionVector.x))
        {
            lastSwipeDirection = UnitMoveDirection.Down;
        }
        if (directionVector.y > Mathf.Abs(directionVector.x))
        {
            lastSwipeDirection = UnitMoveDirection.Up;
        }
    }
    public void OnFingerSwipe(LeanFinger finger)
    {
        lastSwipeDirection = UnitMoveDirection.None;

        Vector2 directionVector = finger.SwipeDelta;

        if (directionVector.x > -Mathf.Abs(directionVector.y))
        {
            lastSwipeDirection = UnitMoveDirection.Left;
        }
        if (directionVector.x < Mathf.Abs(directionVector.y))
        {
            lastSwipeDirection = UnitMoveDirection.Right;
        }
        if (directionVector.y < -Mathf.Abs(directionVector.x))
        {
            lastSwipeDirection = UnitMoveDirection.Down;
        }
        if (directionVector.y > Mathf.Abs(directionVector.x))
        {
            lastSwipeDirection = UnitMoveDirection.Up;
        }
    }

    private UnitMoveDirection GetThenClearLastSwipeDirection()
    {
        UnitMoveDirection dir = lastSwipeDirection;
        lastSwipeDirection = UnitMoveDirection.None;
        return dir;
    }

    /// <summary>
    /// Returns None while Depug.CameraDebugActive() is true. A pending swipe takes priority over
    /// the keys. The Vertical axis is checked before Horizontal, and a positive Horizontal value
    /// maps to Left, matching the swipe mapping.
    /// </summary>
    public UnitMoveDirection GetPlayerInputDirection()
    {
        if (Depug.CameraDebugActive())
            return UnitMoveDirection.None;

        if(lastSwipeDirection != UnitMoveDirection.None)
            return GetThenClearLastSwipeDirection();

        if (Input.GetAxis("Vertical") > 0)
        {
            return UnitMoveDirection.Up;
        }
        else if (Input.GetAxis("Vertical") < 0)
        {
            return UnitMoveDirection.Down;
        }
        else if (Input.GetAxis("Horizontal") > 0)
        {
            return UnitMoveDirection.Left;
        }
        else if (Input.GetAxis("Horizontal") < 0)
        {
            return UnitMoveDirection.Right;
        }

        return UnitMoveDirection.None;
    }
}
