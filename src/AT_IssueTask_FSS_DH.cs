/*
 * Links an issue task to a game panel. Initialising the items raises isInitDXT, completing the
 * task reveals the panel's head object and locks its close button, and receiving the reward
 * unlocks that button again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_FSS_DH : AT_IssueTask
{
    [Space(20)]
    public TC_Game4_2_FengShaTa_DH tC_Game4_2_FengShaTa_DH;
    [HideInInspector]
    public bool isInitDXT;
    void Start()
    {

    }

    void Update()
    {

    }
    protected override void InitATItem()
    {
        base.InitATItem();
        isInitDXT = true;
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        HCUtils.Show(tC_Game4_2_FengShaTa_DH.diaoxiang_head);
        tC_Game4_2_FengShaTa_DH.obj_Close.GetComponent<Button>().interactable = false;
    }
    public override void TaskGot()
    {
        base.TaskGot();
        tC_Game4_2_FengShaTa_DH.obj_Close.GetComponent<Button>().interactable = true;
    }
}
