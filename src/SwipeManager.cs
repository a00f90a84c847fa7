/*
 * Pans the main orthographic camera with one-finger drags, lets the pan coast to a stop after
 * release, and shifts it with two-finger gestures, keeping the view inside a mapWidth by mapHeight
 * rectangle centred on the origin. Update moves the camera, CalculateLevelBounds turns camera size
 * and screen aspect into allowed centre positions, and LateUpdate clamps the position to them
 * after every move of the frame.
 */
using UnityEngine;

public class SwipeManager : MonoBehaviour
{
    public float moveSensitivityX = 1.0f;
    public float moveSensitivityY = 1.0f;

    public float mapWidth = 60.0f;
    public float mapHeight = 40.0f;

    public bool invertMoveX = false;
    public bool invertMoveY = false;

    public float inertiaDuration = 1.0f;

    private Camera _camera;

    /// <summary>
    /// Allowed range for the camera centre so the edge of the view stays at or inside the map edge.
    /// </summary>
    private float minX, maxX;
    private float minY, maxY;

    private float horizontalExtent;
    private float verticalExtent;

    private Vector2 scrollDirection = Vector2.zero;
    private float scrollVelocity = 0.0f;

    private float timeTouchPhaseEnded;

    void Start()
    {
        _camera = Camera.main;
        CalculateLevelBounds();
    }

    void Update()
    {
        var touches = Input.touches;
        if (touches.Length < 1 && scrollVelocity != 0.0f)
        {
            // t runs from 0 at release to 1 after inertiaDuration seconds, so speed falls
            // linearly; with duration 1, half a second after release the speed is half of
            // scrollVelocity.
            var t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
            var frameVelocity = Mathf.Lerp(scrollVelocity, 0, t);
            _camera.transform.position -= (Vector3)scrollDirection.normalized * (frameVelocity * 0.05f) * Time.deltaTime;

            if (t >= 1.0f)
            {
                scrollVelocity = 0.0f;
            }
        }

        if (touches.Length > 0)
        {
            if (touches.Length == 1)
            {
                if (touches[0].phase == TouchPhase.Began)
                {
                    scrollVelocity = 0.0f;
                }
                else if (touches[0].phase == TouchPhase.Moved)
                {
                    var delta = touches[0].deltaPosition;
                    var posX = delta.x * moveSensitivityX * Time.deltaTime;
                    // Without inversion the camera moves opposite to the finger, so the map
                    // appears to follow it.
                    posX = invertMoveX ? posX : posX * -1;

                    var posY = delta.y * moveSensitivityY * Time.deltaTime;
                    posY = invertMoveY ? posY : posY * -1;

                    _camera.transform.position += new Vector3(posX, posY, 0);
                    scrollDirection = touches[0].deltaPosition.normalized;
                    // Finger speed in pixels per second; drags at 100 or slower leave no inertia.
                    scrollVelocity = touches[0].deltaPosition.magnitude / touches[0].deltaTime;
                    if (scrollVelocity <= 100)
                    {
                        scrollVelocity = 0;
                    }
                }
                else if (touches[0].phase == TouchPhase.Ended)
                {
                    timeTouchPhaseEnded = Time.time;
                }
            }

            if (touches.Length == 2)
            {
                var prevWindowSize = new Vector2(_camera.pixelWidth, _camera.pixelHeight);
                var touchZero = touches[0];
                var touchOne = touches[1];
                var prevTouchZeroPos = touchZero.position - touchZero.deltaPosition;
                var prevTouchOnePos = touchOne.position - touchOne.deltaPosition;

                // Moves the camera by the shift of the two touches' midpoint: the sum of both
                // positions minus the window size is twice the midpoint's offset from screen
                // centre, scaled by orthographicSize over screen height. Example: both fingers
                // move 10 pixels right on a 1000-pixel-high screen with size 5, the sum changes by
                // 20, and 20 times 5/1000 moves the camera 0.1 units opposite to the fingers.
                _camera.transform.position += _camera.transform.TransformDirection((prevTouchZeroPos + prevTouchOnePos - prevWindowSize) * _camera.orthographicSize / prevWindowSize.y);
                _camera.transform.position -= _camera.transform.TransformDirection((touchZero.position + touchOne.position - prevWindowSize) * _camera.orthographicSize / prevWindowSize.y);
                CalculateLevelBounds();
            }
        }
    }

    void CalculateLevelBounds()
    {
        verticalExtent = _camera.orthographicSize;
        // Half-width equals half-height times aspect; size 5 on a 1920x1080 screen gives about
        // 8.89.
        horizontalExtent = _camera.orthographicSize * Screen.width / Screen.height;

        // With mapWidth 60 and half-width 8.89, minX is about -21.11 and maxX about 21.11.
        minX = horizontalExtent - mapWidth / 2.0f;
        maxX = mapWidth / 2.0f - horizontalExtent;

        minY = verticalExtent - mapHeight / 2.0f;
        maxY = mapHeight / 2.0f - verticalExtent;
    }

    /// <summary>
    /// Runs after all Update calls, so drag, inertia and two-finger moves of the frame are all
    /// clamped.
    /// </summary>
    void LateUpdate()
    {
        var pos = _camera.transform.position;
        pos.x = Mathf.Clamp(pos.x, minX, maxX);
        pos.y = Mathf.Clamp(pos.y, minY, maxY);
        _camera.transform.position = pos;
    }

    void OnDrawGizmos()
    {
        // Draws the map rectangle in the editor so the bounds can be seen.
        Gizmos.DrawWireCube(Vector3.zero, new Vector3(mapWidth, mapHeight, 0));
    }
}
