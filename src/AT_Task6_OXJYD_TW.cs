using UnityEngine;

/// <summary>
/// 排序任务：物品 2、3 在任务 2、14 领奖后才出现（已完成的关卡在加载后直接显示）
/// </summary>
public class AT_Task6_OXJYD_TW : AT_IssueTask
{
    void Start()
    {
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>
        {
            // This runs through the level handler after loading. Achievement entries 2 and 14 must
            // exist in the returned list.
            if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[2]) ShowAT(2);
            if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[14]) ShowAT(3);
        });
    }

    public void ShowAT(int idx)
    {
        HCUtils.Show(ATelements[idx].gameObject);
    }
}
