using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡小游戏弹窗管理，按序号打开弹窗
/// </summary>
public class SceneGamePanelMananger : MonoBehaviour
{
    [InspectorLabelChange("小游戏弹窗，序号即gameID", true)]
    public List<BaseGamePanel> gamePanels = new List<BaseGamePanel>();

    /// <summary>
    /// 测试弹窗时保留编辑器中的显示状态，否则全部隐藏
    /// </summary>
    public void Init(bool isTest)
    {
        for (int i = 0; i < gamePanels.Count; i++)
        {
            // gameID is always set to the list index, even in test mode, so OpenGame can index by
            // it.
            gamePanels[i].gameID = i;
            if (isTest)
                continue;
            HCUtils.Hide(gamePanels[i].main);
            HCUtils.Hide(gamePanels[i].zhezhao);
            // The close object is optional on a panel.
            if (gamePanels[i].obj_Close != null)
                HCUtils.Hide(gamePanels[i].obj_Close);
        }
    }

    public void OpenGame(int gameID)
    {
        gamePanels[gameID].OpenGameWindow(null);
    }
}
