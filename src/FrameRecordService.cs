/*
 * Counts frames and, about once per unscaled second, writes the average rate into strFPSValue; for
 * example, 58 frames over 1.02 s gives "FPS:57".
 */
using UnityEngine;

/// <summary>
/// 帧率统计：每秒刷新一次 FPS 文本
/// </summary>
public class FrameRecordService : MonoBehaviour
{
    public string strFPSValue = "";

    private int _frames;
    private float _time;

    private void Update()
    {
        _frames++;
        _time += Time.unscaledDeltaTime;
        if (_time >= 1f)
        {
            strFPSValue = "FPS:" + Mathf.RoundToInt(_frames / _time);
            _frames = 0;
            _time = 0;
        }
    }
}
