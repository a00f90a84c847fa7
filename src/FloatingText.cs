using UnityEngine;

/// <summary>
/// Text drawn where its positioner says each frame; the object is destroyed once the positioner
/// gives no position.
/// </summary>
public class FloatingText : MonoBehaviour
{
    private GUIContent _content;
    private string _styleName;
    private IFloatingTextPositioner _positioner;

    public static FloatingText Show(string text, string styleName, IFloatingTextPositioner positioner)
    {
        var floatingText = new GameObject("Floating Text").AddComponent<FloatingText>();
        floatingText._content = new GUIContent(text);
        floatingText._styleName = styleName;
        floatingText._positioner = positioner;
        return floatingText;
    }

    public void OnGUI()
    {
        var style = GUI.skin.GetStyle(_styleName);
        var size = style.CalcSize(_content);
        var position = new Vector2();
        if (!_positioner.GetPosition(ref position, _content, size))
        {
            Destroy(gameObject);
            return;
        }

        GUI.Label(new Rect(position.x, position.y, size.x, size.y), _content, style);
    }
}
