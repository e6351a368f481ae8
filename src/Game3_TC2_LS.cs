/*
 * Sets up a choice panel in which each button hides this panel and calls CloseTC on the parent.
 * Button 2 then reports success through NextCompleteSecondTask, and any other button calls
 * TaskFail.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class Game3_TC2_LS : Game3_TC_LS
{
    public List<Button> select_btns;
    public override void InitTC(TC_Game3_WZJQ_LS comp)
    {
        base.InitTC(comp);
        // Listeners are added once; later calls only refresh the parent and isOpened through
        // base.InitTC.
        if (isInit) return;
        isInit = true;

        for (int i = 0; i < select_btns.Count; i++)
        {
            int index = i;
            select_btns[i].onClick.AddListener(() =>
            {
                HCUtils.Hide(gameObject.transform);
                parentTC_comp.CloseTC();
                //选对了
                if (index == 2)
                {
                    parentTC_comp.NextCompleteSecondTask();
                }
                //选错了
                else
                {
                    parentTC_comp.TaskFail();
                }
            });
        }
    }
}
