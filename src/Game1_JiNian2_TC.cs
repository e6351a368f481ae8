/*
 * Mini-game panel whose trigger button hands the panel to compTask.TriggerGame. On close it resets
 * the camera zoom, and when the first guide base is complete it starts guide 24 with a callback
 * that loads the DH scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手关卡第二个纪念品小游戏：点击开始接下任务，找齐任务物品后完成（引导23后关闭）
/// </summary>
public class Game1_JiNian2_TC : BaseGamePanel
{
    public Button trigger_btn;
    public AT_IssueTask_JNP1 compTask;

    public override void InitPanel()
    {
        // The isInit guard keeps the listener from being added again when InitPanel runs more than
        // once.
        if (isInit) return;
        isInit = true;
        trigger_btn.onClick.RemoveAllListeners();
        trigger_btn.onClick.AddListener(() => compTask.TriggerGame(this));
    }

    /// <summary>
    /// 关闭时复位镜头；两个小游戏都完成后由引导24进入敦煌
    /// </summary>
    public override void CloseWindow()
    {
        Camera.main.GetComponent<MobileTouchCamera>().ScaleCameTo(1, 0.2f);
        base.CloseWindow();
        // Only isCompleteNewGuideBase1 is checked here; without a NewGuideMgr the panel just
        // closes.
        if (NewGuideMgr.instance != null && MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase1)
        {
            MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isFirstEnterNewScene = true;
            NewGuideMgr.instance.StartGuide(24, () =>
            {
                MonoSingleton<SceneTranslation>.Instance.LoadScene("DH");
            });
        }
    }
}
