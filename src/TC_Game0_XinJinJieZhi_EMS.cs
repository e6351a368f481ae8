/*
 * Runs the window-clicking game for the linked task. StartTask arms it, after which the buttons
 * must be pressed in the order held in sequences, and each correct press plays the animation of
 * the next transform. Finishing the order, or watching a rewarded ad through the skip button,
 * completes the task and calls Game_EMS.AT_6_OpenState. A wrong press fails the task and disarms
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TC_Game0_XinJinJieZhi_EMS : BaseGamePanel
{
    public Button[] buttons;
    public Transform[] transforms;
    public Game_EMS gameComp;

    /// <summary>
    /// Holds the expected button index for each step, so the first press must be button 2 and the
    /// last two both button 4. Its eight entries cap transforms at eight, since the step count is
    /// compared with transforms.Length.
    /// </summary>
    private int[] sequences = new[] { 2,0,5,3,2,1,4,4 };
    private bool isOpenTask;
    public Button skip_Button;
    private int totalTimes;
    private AT_IssueTask_XJJZ_EMS issueTask;
    private bool isCompleteTask;

    public void StartTask(AT_IssueTask_XJJZ_EMS task)
    {
        HCUtils.Show(skip_Button.gameObject);
        isCompleteTask = false;
        issueTask = task;
        totalTimes = 0;
        isOpenTask = true;
    }

    public override void InitPanel()
    {
        // Reopening the panel shows the skip button again only while a task is armed, undoing the
        // hide in CloseWindow.
        if (isOpenTask)
        {
            HCUtils.Show(skip_Button.gameObject);
        }
        else
        {
            HCUtils.Hide(skip_Button.gameObject);
        }
        base.InitPanel();
    }

    private void Start()
    {
        InitEvents();
    }
    
    void InitEvents()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            var idx = i;
            buttons[i].onClick.AddListener(() =>{
                ClickWindow(idx);
            });
        }
    }

    void ClickWindow(int idx)
    {
       if (!isOpenTask||isCompleteTask)
       {
           return;
       }

       if (idx != sequences[totalTimes])
       {
           issueTask.CloseTask();
           issueTask.TaskManualFail();
           HCUtils.Hide(skip_Button.gameObject);
           isOpenTask = false;
           StopAllTextEffect();
           return;
       }
       // The effect plays on the transform for the current step, not on the clicked button's
       // transform.
       PlayEffect(transforms[totalTimes]);
       totalTimes++;
       if (totalTimes==transforms.Length)
       {
           issueTask.CompleteTask(Vector3.zero);
           HCUtils.Hide(skip_Button.gameObject);
           isOpenTask = false;
           StopAllTextEffect();
           isCompleteTask = true;
           gameComp.AT_6_OpenState();
       }
    }

    void PlayEffect(Transform transform)
    {
        transform.GetComponent<Animation>().Play();
    }


    private void StopAllTextEffect()
    {
        for (int i = 0; i < transforms.Length; i++)
        {
            transforms[i].GetComponent<Animation>().Stop();
            transforms[i].localScale=new Vector3(1,1,1);
        }
    }

    public void OnClickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack,10, HCUtils.ConvertToAbsoluteID(this.issueTask.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    void SeeAdCallBack(bool f)
    {
        // A false result changes nothing, so the game stays armed.
        if (f)
        {
            HCUtils.Hide(skip_Button.gameObject);
            issueTask.CompleteTask(Vector3.zero);
            isOpenTask = false;
            StopAllTextEffect();
            isCompleteTask = true;
            gameComp.AT_6_OpenState();
        }
    }

    public override void CloseWindow()
    {
        HCUtils.Hide(skip_Button.gameObject);
        base.CloseWindow();
    }
}
