/*
 * Once the base data has loaded, shows item 7 of the linked LS task if saved achievement flag 10
 * is set.
 */
using UnityEngine;

public class ATBaseMananger_HGSPB : ATBaseMananger
{

    [Space(20)]
    public AT_IssueTask_LS_HGSPB ls_comp;

    public override void GetDataAndInit()
    {
        base.GetDataAndInit();
        CustomFunction();
    }

    void CustomFunction()
    {
        if (isAcieveFinish[10])
        {
            ls_comp.ShowItem(7);
        }
    }
}
