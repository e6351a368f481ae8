/*
 * Button handler: records a statistics event tagged with the current level id, then opens the
 * level handbook window.
 */
using UnityEngine;

public class OpenHandBook : MonoBehaviour
{
    public void Z_BtnCick_OpenHandBook() {
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("tujian_dj", MonoSingleton<LevelSceneMananger>.Instance.levelID.ToString());
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetHandBookTC_LevelTC().OpenWindow();
    }
}
