using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Raises OnTouch each frame that has a touch, with the collider under it, whether the finger went
/// farther than a tenth of the screen width from where it began, and whether it is off the UI.
/// </summary>
public class TouchEvents : MonoBehaviour
{
    public delegate void TouchHandler(Touch touch, Collider2D hit, bool touchMoved, bool canTouch);
    public static event TouchHandler OnTouch;

    private Vector2 startPosition;
    private bool touchMoved;

    void Update()
    {
        if (Input.touchCount == 0)
            return;

        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            startPosition = touch.position;
            touchMoved = false;
        }
        if (Vector3.Distance(startPosition, touch.position) > Screen.width / 10)
            touchMoved = true;

        Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(touch.position));
        bool canTouch = !EventSystem.current.IsPointerOverGameObject(touch.fingerId);
        if (OnTouch != null)
            OnTouch(touch, hit, touchMoved, canTouch);
    }
}
