/*
 * Turns touch input into vertical drag-scroll calls on the assigned ScrollController, or on
 * ScrollController2 when the first is not set. Each frame, Update hands every active touch to
 * CheckTouchPhase. A touch that begins on a collider not tagged "UI" starts the scroller and arms
 * a drag check. Once that finger has moved past a small threshold, it owns the scroll: its
 * vertical deltas go to MoveScroll, and ScrollFinish is called when it lifts. The private fields
 * carry this state between frames. CheckMouseInput maps the left mouse button onto the same
 * phases, using finger id -1.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

    [SerializeField]
    private ScrollController ScrollController;
    [SerializeField]
    private ScrollController2 ScrollController2;
    /// <summary>
    /// Becomes true only after the drag threshold is passed, not at Began, even though ScrollStart
    /// is already called at Began.
    /// </summary>
    private bool isScroll = false;
    /// <summary>
    /// Screen-space reference point: set at Began and reset after each MoveScroll, so each call
    /// gets only the movement since the previous frame.
    /// </summary>
    Vector2 yScroll;
    /// <summary>
    /// Finger that owns the scroll; Moved and Ended events from other fingers are ignored while it
    /// is held.
    /// </summary>
    int scrollFinger;
    bool isCheckScroll = false;
    float waitTime = 0.0f;

    // Update is called once per frame
    void Update () {
        CheckTouchesMobile();
    }

    void CheckTouchPhase(Vector2 touchPosition, TouchPhase phase, int fingerID )
    {
                Ray ray;
                RaycastHit hit;
                ray = Camera.main.ScreenPointToRay(touchPosition);
                // canHit ends up false when the ray hits nothing or hits a collider tagged "UI",
                // so drags starting there never start a scroll.
                bool canHit = true;
                Physics.Raycast(ray, out hit, Mathf.Infinity);
            if (hit.collider == null)
				{
					canHit = false;
				}
				if (hit.collider && hit.collider.tag == "UI")
				{
					canHit = false;
				}
        switch (phase)
        {
            case TouchPhase.Began:
                // A second finger cannot start a new scroll while one is already active.
                if (!isScroll && canHit)
                {
                    yScroll = touchPosition;
                    if (ScrollController)
                    {
                        ScrollController.ScrollStart();
                    }
                    else
                    {
                        ScrollController2.ScrollStart();
                    }
                    isCheckScroll = true;
                    waitTime = 0.0f;
                }
                break;
            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                Vector3 scroll = Vector3.zero;
                waitTime += Time.deltaTime;
                // With a 0.001 threshold, the test in practice passes from the first Moved or
                // Stationary frame after Began.
                if (waitTime > 0.001f && isCheckScroll)
                {
                    scroll = Camera.mainCamera.ScreenToWorldPoint(touchPosition) - Camera.mainCamera.ScreenToWorldPoint(yScroll);
                    // Example: a finger moving 0.4 world units down gives scroll.y = -0.4 < -0.3,
                    // so this finger takes ownership of the scroll.
                    if (scroll.y > 0.3f || scroll.y < -0.3f || scroll.x > 0.3f || scroll.x < -0.3f)
                    {
                        isScroll = true;
                        scrollFinger = fingerID;
                        isCheckScroll = false;
                    }
                }
                if (isScroll && scrollFinger == fingerID)
                {
                    scroll = Camera.mainCamera.ScreenToWorldPoint(touchPosition) - Camera.mainCamera.ScreenToWorldPoint(yScroll);
                    // Only y is kept, so the container moves strictly vertically.
                    scroll.z = 0;
                    scroll.x = 0;
                    if (ScrollController)
                    {
                        ScrollController.MoveScroll(scroll);
                    }
                    else
                    {
                        ScrollController2.MoveScroll(scroll);
                    }
                    yScroll = touchPosition;
                }
                break;
            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                if (isScroll && scrollFinger == fingerID)
                {
                    isScroll = false;
                    if (ScrollController)
                    {
                        ScrollController.ScrollFinish();
                    }
                    else
                    {
                        ScrollController2.ScrollFinish();
                    }
                }
                // Any ending touch clears a pending drag check, even one from a finger that is not
                // scrolling.
                waitTime = 0.0f;
                isCheckScroll = false;
                break;
        }
    }

    void CheckTouchesMobile()
    {
        for (int i=0; i<Input.touchCount; i++){
            Touch theTouch = Input.GetTouch(i);
            var touchPosition = theTouch.position;
            var phase = theTouch.phase;
            CheckTouchPhase(touchPosition, phase, theTouch.fingerId);
        }
    }

    void CheckMouseInput()
    {
        Vector2 touchPosition = Input.mousePosition;
        // Stationary means no event here, so nothing is sent while the button is up; frames with
        // the button held are reported as Moved.
        TouchPhase phase = TouchPhase.Stationary;
        if (Input.GetMouseButtonDown(0))
        {
            phase = TouchPhase.Began;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            phase = TouchPhase.Ended;
        }
        else if (Input.GetMouseButton(0))
        {
            phase = TouchPhase.Moved;
        }
        if (phase != TouchPhase.Stationary)
        {
            CheckTouchPhase(touchPosition, phase, -1);
        }
    }
}
