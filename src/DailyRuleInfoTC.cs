/*
 * Rule-info popup with an intro animation: OpenWindow hides the close control, shrinks the panel
 * to 0.85 and scales it to 1 over 0.3 s while fading it in over 0.35 s. The close control appears
 * and closing is allowed only once the fade completes.
 */
using UnityEngine;
using DG.Tweening;

public class DailyRuleInfoTC : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public CanvasGroup canvansGroup;
    public GameObject obj_Close;
    bool isCanClose;

    public void OpenWindow()
    {
        HCUtils.Hide(obj_Close);
        isCanClose = false;
        main.transform.localScale = Vector3.one * 0.85f;
        canvansGroup.alpha = 0;
        canvansGroup.interactable = false;
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        main.transform.DOScale(1, 0.3f);

        canvansGroup.DOFade(1, 0.35f).OnComplete(() =>
        {
            HCUtils.Show(obj_Close);
            canvansGroup.interactable = true;
            isCanClose = true;
        });
    }
    public void Z_CLoseWinowWhite()
    {
        // Close requests during the intro fade are ignored; clearing the flag makes any later call
        // do nothing until the next OpenWindow finishes its fade.
        if (!isCanClose)
            return;
        isCanClose = false;
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }

    public void Z_CLose()
    {
        if (!isCanClose)
            return;
        isCanClose = false;
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }
}
