/*
 * A reusable confirm and cancel dialog. OpenTipsWindow adds the callbacks to two multicast
 * actions, sets the button labels and which parts are visible, then opens the window.
 * CaptureWindow binds each button only if its action is set by then, and ReleaseWindow clears both
 * actions and their listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class TipsWindow : HallWindowBase
{
    #region 要执行的操作
    public Action OnClickCancelButton;
    public Action OnClickConfirmButton;
    #endregion

    #region 内容区域
    [Header("内容区域")]
    public Image _infoimg;
    public Image _tvImg;
    public Text _mainContent;
    #endregion

    #region 是否有按钮区域
    bool _isHaveCancelButton;
    [Header("游戏物体区域")]
    public Button _cancleBtnGameObject;
    bool _isHaveCanfirmButton;
    public Button _confirmButtonGameObject;
    #endregion
    
    /// <summary>
    /// Callbacks accumulate with += until ReleaseWindow nulls the fields. When no cancel action is
    /// given, cancel defaults to closing the window.
    /// </summary>
    void SetActionAction(Action _canfirmaction = null, Action _cancleaction = null)
    {
        if (_canfirmaction != null)
        {
            OnClickConfirmButton += _canfirmaction;
        }
        if (_cancleaction != null)
        {
            OnClickCancelButton += _cancleaction;

        }
        else
        {
            OnClickCancelButton += CloseWindow;
        }
    }

    /// <summary>
    /// The parameter order differs between the two buttons: the cancel label comes before the
    /// confirm label, but the confirm action comes before the cancel action.
    /// </summary>
    public void OpenTipsWindow(string _content,
        bool _ishavecancel = true,
        bool _ishavecanfirm = true,
        string _cancelname = "返回",
        string _confirmname = "确认",
        Action _canfirmaction = null,
        Action _cancleaction = null,
        bool _isopeninfoImg = true,
        bool _ishaveTvimage = true,
        bool _isHaveBackBtn = true)
    {
        SetActionAction(_canfirmaction, _cancleaction);
        // Each label is the Text on the first child of its button.
        _cancleBtnGameObject.transform.GetChild(0).GetComponent<Text>().text = _cancelname;
        _confirmButtonGameObject.transform.GetChild(0).GetComponent<Text>().text = _confirmname;
        _cancleBtnGameObject.gameObject.SetActive(_ishavecancel);
        _confirmButtonGameObject.gameObject.SetActive(_ishavecanfirm);
        _infoimg.gameObject.SetActive(_isopeninfoImg);
        _tvImg.gameObject.SetActive(_ishaveTvimage);
        _mainContent.text = _content;
        _btnBack.gameObject.SetActive(_isHaveBackBtn);
        OpenWindow();
    }

    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        if (OnClickCancelButton != null)
        {
            // The lambda reads the field at click time, so actions added after capture still run.
            _cancleBtnGameObject.onClick?.AddListener(() => OnClickCancelButton.Invoke());
        }
        if (OnClickConfirmButton != null)
        {
            _confirmButtonGameObject.onClick?.AddListener(() => OnClickConfirmButton.Invoke());
        }
    }

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        OnClickCancelButton = null;
        OnClickConfirmButton = null;
        _cancleBtnGameObject.onClick?.RemoveAllListeners();
        _confirmButtonGameObject.onClick?.RemoveAllListeners();
    }
}
