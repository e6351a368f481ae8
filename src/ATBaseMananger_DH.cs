/// <summary>
/// 敦煌AT管理：首次进入敦煌的新手引导中只开启引导任务(TY)，拿到奖励后由 InitAllTask 开启全部任务
/// </summary>
public class ATBaseMananger_DH : ATBaseMananger
{
    public override void InitTask()
    {
        // While NewGuideMgr exists and isEnterDHFirst is false, only the guide task starts. The
        // full task init waits for InitAllTask.
        if (NewGuideMgr.instance != null && !MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst)
        {
            (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).ty_issueTask.InitTask();
            return;
        }
        base.InitTask();
    }

    public void InitAllTask()
    {
        base.InitTask();
    }
}
