/*
 * Mini-game panel for the two-item task. It saves zixia's chat text at Start and restores it in
 * TaskOver. The moon button takes clicks only after ClickJinGuZhou. Clicking it opens the moon
 * puzzle with the close button and the trigger disabled. When the puzzle closes, the close button
 * returns, and unless the task failed the moon button and trigger are re-enabled. Solving the
 * puzzle calls OverSmallTC, which scales up task item 1 and shows the moonlight unless the task
 * failed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TC_Game0_ZXSL_NX : BaseGamePanel
{
    
    [Space(20)] public Image moonLight_Image;
    public GameObject moonLight;

    public ChatElement zixia;
    
    string chatString;
    private void Start()
    {
        chatString = zixia.chatStr;
    }

    public TC_Game0_ZXSL_Moon_NX tC_Game0_ZXSL_Moon_NX;
    public AT_IssueTask_ZXSL_NX aT_IssueTask_ZXSL_NX;

    public void TaskOver()
    {
        zixia.Init_Chat(0, true, chatString);
        if (moonLight_Image.raycastTarget)
        {
            moonLight_Image.raycastTarget = false;
        }
    }

    public void OnClickMoonButton()
    {
        
        // Disabled before the puzzle opens, so repeated clicks cannot open it twice.
        moonLight_Image.raycastTarget = false;
        
        HCUtils.Hide(obj_Close);
        aT_IssueTask_ZXSL_NX.CloseTrigger();
        tC_Game0_ZXSL_Moon_NX.OpenWindow(() =>
        {
            if (!aT_IssueTask_ZXSL_NX.taskFail)
            {
                moonLight_Image.raycastTarget = true;
                aT_IssueTask_ZXSL_NX.OpenTrigger();
            }
            HCUtils.Show(obj_Close);
        });
    }

    public void OverSmallTC()
    {
        if (!aT_IssueTask_ZXSL_NX.taskFail)
        {
            aT_IssueTask_ZXSL_NX.ATelements[1].transform.localScale = Vector3.one * 60;
            HCUtils.Show(moonLight);
        }

        // After the puzzle, the moon button stays off whether or not the task failed.
        if (moonLight_Image.raycastTarget)
        {
            moonLight_Image.raycastTarget = false;
        }
    }

    bool isClickJinGuZhou;

    public void ClickJinGuZhou()
    {
        moonLight_Image.raycastTarget = true;
        isClickJinGuZhou = true;
    }

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);

        // Only the first panel open after item 0 is found plays zixia's extra chat, 0.36 s after
        // the base open.
        if (isClickJinGuZhou && !aT_IssueTask_ZXSL_NX.taskFail)
        {
            isClickJinGuZhou = false;
            HCUtils.TimeTween(0.36f, null, () =>
            {
                zixia.Init_Chat(1, true, "月光宝盒就在客栈里面");
                zixia.ClickChat();
            });
        }
    }
}
