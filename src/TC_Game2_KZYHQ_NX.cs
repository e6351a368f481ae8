/*
 * Game panel that only adds a reference to its issue task on top of BaseGamePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TC_Game2_KZYHQ_NX : BaseGamePanel
{
    [Space(20)] public AT_IssueTask_KZYHQ_NX aT_IssueTask_KZYHQ_NX;
}
