/*
 * Sets up two extra clickables. The chicken shows its chat on every click, but only its first
 * click moves it to a fixed spot and reveals item 2. The button's click shows its first child and
 * turns off its own click box.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_YSHS_TT : AT_IssueTask
{
    public ChatElement_TT chicken;
    public ElementContent button;
    bool isShow;
    public void Start()
    {
        chicken.ElementContent.SetBoxState(true);
        chicken.ElementContent.SetL_ClickAction(()=> {
            chicken.ShowChat();
            if (isShow)
                return;
            isShow = true;
            chicken.transform.localPosition = new Vector3(3.5f,2.58f,0);
            HCUtils.Show(ATelements[2].transform);
        });
        button.SetL_ClickAction(()=> {
            HCUtils.Show(button.transform.GetChild(0));
            button.SetBoxState(false);
        });
    }
}
