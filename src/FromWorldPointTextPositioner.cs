using UnityEngine;

/// <summary>
/// Places text centred above a world point as the camera shows it, rising speed pixels a second,
/// for timeToLive seconds.
/// </summary>
public class FromWorldPointTextPositioner : IFloatingTextPositioner
{
    private readonly Camera _camera;
    private readonly Vector3 _worldPosition;
    private readonly float _speed;
    private float _timeToLive;
    private float _yOffset;

    public FromWorldPointTextPositioner(Camera camera, Vector3 worldPosition, float timeToLive, float speed)
    {
        _camera = camera;
        _worldPosition = worldPosition;
        _timeToLive = timeToLive;
        _speed = speed;
    }

    public bool GetPosition(ref Vector2 position, GUIContent content, Vector2 size)
    {
        if ((_timeToLive -= Time.deltaTime) <= 0)
            return false;

        // GUI coordinates count y from the top of the screen.
        var screenPosition = _camera.WorldToScreenPoint(_worldPosition);
        position.x = screenPosition.x - size.x / 2;
        position.y = Screen.height - screenPosition.y - size.y - _yOffset;
        _yOffset += Time.deltaTime * _speed;
        return true;
    }
}
