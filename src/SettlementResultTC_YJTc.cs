using UnityEngine;

/// <summary>
/// 关卡结算窗口
/// </summary>
public class SettlementResultTC_YJTc : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;

    public void Z_BtnClick_Get()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        MonoSingleton<LevelSceneMananger>.Instance.BackHome();
    }
}
