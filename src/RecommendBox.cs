using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 推荐框：推荐一个尚未完成的纪念品，点击查看其信息
/// </summary>
public class RecommendBox : MonoBehaviour
{
    public GameObject main;
    public Image img_Sou;

    private int recommendID = -1;

    public void Init()
    {
        LevelSceneMananger level = MonoSingleton<LevelSceneMananger>.Instance;
        recommendID = -1;
        // Souvenir IDs are treated as indices from 0. The first one that is incomplete and has a
        // task is recommended.
        for (int i = 0; i < level.GetATAchieveIsCompleteInfo().Count; i++)
        {
            if (!level.BaseIDGetAchieveIsComplete(i) && level.BaseIDGetAT(i) != null)
            {
                recommendID = i;
                break;
            }
        }
        // Hidden when every souvenir is done, and a click then does nothing.
        if (recommendID < 0)
        {
            HCUtils.Hide(main);
            return;
        }
        img_Sou.sprite = level.BaseIDGetAchieveSprite(recommendID);
        HCUtils.Show(main);
    }

    public void Z_BtnClick_OpenSouInfo()
    {
        if (recommendID < 0)
            return;
        FindObjectOfType<SouInfoTC_Level>().OpenWindow(recommendID);
    }
}
