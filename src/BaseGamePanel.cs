using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡小游戏弹窗基类，由 SceneGamePanelMananger 按 gameID 打开
/// </summary>
public class BaseGamePanel : MonoBehaviour
{
    [FenvaDexReadOnly]
    public int gameID;
    public GameObject main;
    public GameObject zhezhao;
    public GameObject obj_Close;

    protected Action closeAc;
    protected bool isInit;

    /// <summary>
    /// 第一次打开时初始化，关闭按钮接到 CloseWindow
    /// </summary>
    public virtual void InitPanel()
    {
        // The guard adds the close listener once. Without it, each open would stack another
        // CloseWindow.
        if (isInit)
            return;
        isInit = true;
        if (obj_Close != null && obj_Close.GetComponent<Button>() != null)
            obj_Close.GetComponent<Button>().onClick.AddListener(CloseWindow);
    }

    public virtual void OpenGameWindow(Action action)
    {
        closeAc = action;
        // The close button is hidden during the pop-in and shown only when the scale tween
        // completes.
        if (obj_Close != null)
            HCUtils.Hide(obj_Close);
        HCUtils.Show(zhezhao);
        HCUtils.Show(main);
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1f, 0.35f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            if (obj_Close != null)
                HCUtils.Show(obj_Close);
        });
        // InitPanel runs after the window is shown, so subclasses initialise on the first open.
        InitPanel();
    }

    public virtual void CloseWindow()
    {
        if (obj_Close != null)
            HCUtils.Hide(obj_Close);
        main.transform.DOScale(0, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
        {
            HCUtils.Hide(zhezhao);
            HCUtils.Hide(main);
            // The opener's callback runs before the level manager is told the panel closed.
            closeAc?.Invoke();
            LevelSceneMananger.Instance.CloseGamePanel();
        });
    }
}
