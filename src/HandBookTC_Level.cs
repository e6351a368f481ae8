/*
 * Shows the per-level handbook window, with specialty items and souvenir items. The title, footer
 * text and specialty items are filled only on the first opening, from the map config of the
 * current level. Souvenir items are refreshed on every opening so that their locked state follows
 * current completion. Closing hides the window and its mask, with an optional button sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HandBookTC_Level : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    [InspectorAddTileAndStyleAttribute("特产Item",("")) ]
    public List<HandBook_CollectItem> specialItem = new List<HandBook_CollectItem>();
    [InspectorAddTileAndStyleAttribute("纪念品Item", (""))]
    public List<HandBook_SouItem> souvenirItem = new List<HandBook_SouItem>();
    public Text txt_Title;
    public Text txt_FootInfo;

    //是否初始化过
    private bool isInit;
    
        

    /// <summary>
    /// 开启界面
    /// </summary>
    public void OpenWindow() {
        Init();
        InitSouvenir();
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
    }


    /// <summary>
    /// 第一次进入界面的时候初始化信息
    /// </summary>
    private void Init() {
        if (isInit) {
            return;
        }
        isInit = true;
        // Because of the isInit guard, these values come from the levelID that was current at the
        // first opening.
        MapCFG cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>()._mapCfgs[MonoSingleton<LevelSceneMananger>.Instance.levelID];
        txt_FootInfo.text = $"收集{ cfg._unlockThreshold}个纪念品可招人代购";
        txt_Title.text = cfg._mapName;
        for (int i = 0; i < specialItem.Count; i++) {
            // Each list position i is a level-relative index, converted to an absolute id with the
            // false flag; InitSouvenir uses the true flag for souvenirs.
            specialItem[i].Init(MonoSingleton<LevelSceneMananger>.Instance.BaseIdGetCollectSprite(i), false,HCUtils.ConvertToAbsoluteID(i, MonoSingleton<LevelSceneMananger>.Instance.levelID,false));
            specialItem[i].InitBtn();
        }
    }


    /// <summary>
    /// 每次进入界面的时候纪念品更新
    /// </summary>
    private void InitSouvenir() {
        for (int i = 0; i < souvenirItem.Count; i++) {
            // The second argument is the negation of completion, so souvenirs that are not yet
            // complete are passed true.
            souvenirItem[i].Init(MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(i), !MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveIsComplete(i), HCUtils.ConvertToAbsoluteID(i,MonoSingleton<LevelSceneMananger>.Instance.levelID,true));
            souvenirItem[i].InitBtn();
        }
    }

    public void Z_BtnCLick_CloseWindow(bool isMute) {
        // Passing true skips the button click sound.
        if (!isMute) {
            Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        }
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }
}
