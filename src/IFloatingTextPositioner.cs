/*
 * Declares a hook that can adjust a text position in place, given its content and size.
 */
using UnityEngine;

public interface IFloatingTextPositioner
{
    bool GetPosition(ref Vector2 position, GUIContent content, Vector2 size);
}
