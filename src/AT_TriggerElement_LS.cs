/*
 * Lets a task hide all four marks and open its reward panel from this element. The panel model is
 * kept while the panel is open. Its close callback resets the chat, shrinks QMark to zero over
 * 0.25 with an InBack ease, then hides TaskIconElement and drops the model.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TriggerElement_LS : AT_TriggerElement
{
    private ATTaskRewardModel model2;

    public void HideMark()
    {
        HCUtils.Hide(EMark);
        HCUtils.Hide(QMark);
        HCUtils.Hide(WMark);
        HCUtils.Hide(TMark);
    }
    public void ShowRewardPanel(AT_TaskBase at)
    {
        ElementContent.SetBoxState(false);
        model2 = MonoSingleton<LevelSceneMananger>.Instance.ShowATaskRewardPanel(at, ChatPos.position, at.finishElement, isTopElement, CloseRewardPanelCallBack, chatOffset);
    }
    private void CloseRewardPanelCallBack()
    {
        Init_Chat(false, "");
        QMark.transform.DOScale(0, 0.25f).SetEase(Ease.InBack).OnComplete(() =>
        {
            HCUtils.Hide(TaskIconElement.gameObject);
        });
        model2 = null;
    }
}
