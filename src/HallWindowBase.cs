/*
 * Base for hall windows: opening plays an optional sound, runs InitWindow, enables every listed
 * raycaster and canvas, hooks the back button, then plays the show animation and fires
 * OnWindowOpen. Closing refreshes red points; after the back animation it disables the canvases,
 * fires OnWindowClose and releases the window by clearing both callbacks and the back button's
 * listeners. Subclasses extend InitWindow, CaptureWindow and ReleaseWindow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class HallWindowBase : MonoBehaviour
{
    [Header("是否有打开 关闭音效")]
    public bool _isPlayOpen = true;
    public bool _isPlayClose = true;
    public GameObject _mainObj;
    public GameObject _maskObj;
    public ItemAni _windowAni;
    public List<GraphicRaycaster> _AllCRaycasters;
    public List<Canvas> _AllCanvas;
    [Header("是否生成在缩小性适配窗口")]
    [SerializeField] public bool _isBuildNormalWindow = true;
    public Button _btnBack;

    public System.Action OnWindowOpen;
    public System.Action OnWindowClose;

    [Header("CavasGroup")]
    private CanvasGroup _canvasGroup;

    protected virtual void OpenWindow()
    {
        if (_isPlayOpen)
        {
            Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        }
        InitWindow();

        CaptureWindow();

        // OnWindowOpen is read when the animation callback runs, so handlers added before then
        // fire; with HallWindowAni that is immediately.
        _windowAni.PlayShow(() =>
        {
            if (OnWindowOpen != null)
            {
                OnWindowOpen();
            }
        });
    }
    protected virtual void CloseWindow()
    {
        MonoSingleton<RedPointControl>.Instance.FlashAllRedPoint();
        _windowAni.PlayBack(() =>
        {
            SetWindowCanvasOffOrOn(false);

            // OnWindowClose has to fire before ReleaseWindow, which sets it to null.
            if (OnWindowClose != null)
            {
                OnWindowClose();
            }

            ReleaseWindow();
        });
    }
    protected virtual void InitWindow()
    {

    }
    public void BtnCLick_OpenWindow()
    {
        OpenWindow();
    }

    public void BtnClick_CloseWindow()
    {
        CloseWindow();
    }
    protected virtual void ReleaseWindow()
    {
        OnWindowOpen = null;
        OnWindowClose = null;
        if (_btnBack != null)
        {
            // RemoveAllListeners drops only listeners added in code, such as the one CaptureWindow
            // adds on each open, and not ones set in the Inspector.
            _btnBack.onClick?.RemoveAllListeners();
        }
    }

    protected virtual void CaptureWindow()
    {
        SetWindowCanvasOffOrOn(true);
        if (_btnBack != null)
        {
            _btnBack.onClick?.AddListener(() =>
            {
                if (_isPlayClose)
                {
                    Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
                }
                CloseWindow();
            });
        }

    }


    private void SetWindowCanvasOffOrOn(bool _isOn)
    {
        EnableAllGrRaycaster(_isOn);
    }
    void EnableAllGrRaycaster(bool _isEnable)
    {
        for (int i = 0; i < _AllCRaycasters.Count; i++)
        {
            _AllCRaycasters[i].enabled = _isEnable;
        }
        for (int i = 0; i < _AllCanvas.Count; i++)
        {
            _AllCanvas[i].enabled = _isEnable;
        }
    }
    /// <summary>
    /// Runs InitWindow alone, without enabling canvases or hooking the back button.
    /// </summary>
    public void Init()
    {
        InitWindow();
    }

}
