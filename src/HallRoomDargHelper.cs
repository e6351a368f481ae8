/*
 * Init resets the ScrollRect's normalized scroll position to _startPosition, which by default is
 * (0.5, 0.5), the middle of the content.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大厅拖动区域：进入大厅时回到初始位置
/// </summary>
public class HallRoomDargHelper : MonoBehaviour
{
    public ScrollRect _scrollRect;
    public Vector2 _startPosition = new Vector2(0.5f, 0.5f);

    public void Init()
    {
        _scrollRect.normalizedPosition = _startPosition;
    }
}
