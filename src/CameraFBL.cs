/*
 * Maps the screen's width-to-height ratio to a tuple whose first and last items are equal and vary
 * with the ratio, with 5 fixed in the middle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CameraFBL : MonoBehaviour
{
    [FenvaDexReadOnly] public float defaultWidth = 720f;
    [FenvaDexReadOnly] public float defaultHeight = 1280f;
    [FenvaDexReadOnly] public float screenDefaultBiLi = 1;

    [InspectorLabelChangeAttribute("是否打开拍照模式读取Excel", true)]
    public bool isShowShootChat = false;

    [FenvaDexReadOnly] public float screenBili = 1;

    /// <summary>
    /// 获取当前手机分辨率
    /// </summary>
    /// <returns></returns>
    public Tuple<float, float, float> SetCamera()
    {
        screenBili = 1f * Screen.width / Screen.height;
        screenDefaultBiLi = defaultWidth / defaultHeight;
        if (screenBili <= screenDefaultBiLi)
        {
            return new Tuple<float, float, float>(  11, 5, 11);
        }
        else if (screenBili <= 0.7f)
        {
            return new Tuple<float, float, float>(  CameraSize1(screenBili), 5, CameraSize1(screenBili));
        }
        //  其他
        else
        {
            return new Tuple<float, float, float>(  CameraSize(screenBili), 5, CameraSize(screenBili));
        }
    }
    float CameraSize(float ratio)
    {
        return 16 - 10 * (ratio);
    }
    float CameraSize1(float ratio)
    {
        return 19.5f - 15 * (ratio);
    }
}
