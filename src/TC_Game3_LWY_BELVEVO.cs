/*
 * Runs a grid-walking mini game on a 6 by 7 board. The person starts at cell [0,0] and must reach
 * [5,6] using arrow buttons that step along x, along y, or diagonally. After each move, isGameOver
 * reads the target cell's object name to detect a trap ('dong'), an obstacle ('zangai') or a free
 * cell; free cells are painted as visited and the arrows are rebuilt. Traps that were stepped on
 * are saved in LevelInfo and repainted in Awake. Reaching the goal, declining a retry or skipping
 * after an ad sets person to null, which stops further moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class TC_Game3_LWY_BELVEVO : BaseGamePanel
{
    [Space(20)]
    public Sprite defaultGrid;
    public Sprite whiteGrid;
    public Sprite burrowGrid;
    public Transform  person;
    public ChatElement zhujue;
    public ChatElement muqin;
    public ChatElement bangfei;
    public Transform[] grid;
    public Image arrUp;
    public Image arrDown;
    public Image arrLeft;
    public Image arrRight;

    /// <summary>
    /// Both arrays are indexed [x, y], with x in 0..5 and y in 0..6. pos holds the cell transforms
    /// and grodIma their images, whose sprite records the cell state: default, visited white, or
    /// trap burrow.
    /// </summary>
    Transform[,] pos;
    Image[,] grodIma;
    /// <summary>
    /// The cell the person just left; it is painted white once the move lands on a free cell.
    /// </summary>
    Image lastGrid;
    int indexX,indexY;

    /// <summary>
    /// Set once the opening sequence or the finished-state setup has run, so later openings skip
    /// both.
    /// </summary>
    bool oneInit = false;
    public Transform PersonDialogPos;
    public Transform otherDialogPos;
    public AT_CollectElement prop;
    public CanvasGroup dialogPanel;
    public GameObject[] task;
    public ATBaseMananger aTBaseMananger;
    bool isShowingChat = false;
    /// <summary>
    /// Set after stepping on a trap. While it is set, landing on a free cell does nothing;
    /// GameAgain clears it.
    /// </summary>
    bool isFail = false;
    Transform tempEndPos;
    public AT_TaskBase_LWY_BELVEVO aT_TaskBase_LWY_BELVEVO;
    public Button skipButton;

    void Awake()
    {
        pos = new Transform[6,7];
        grodIma = new Image[6,7];

        int height = 0;
        int width = 0;
        // The flat grid array fills the board in runs of six along x: grid[i] goes to [i % 6, i /
        // 6], so grid[41] is [5,6], the goal.
        for (int i = 0; i < grid.Length; i++)
        {
            pos[height,width] = grid[i];
            grodIma[height,width] = grid[i].GetComponent<Image>();
            if(++height >= 6)
            {
                width += 1;
                height = 0;
            }
        }
        // indexX and indexY are still 0 here, so the person starts on cell [0,0].
        person.position = pos[indexX,indexY].position;

        tempEndPos = pos[5,6];
        Debug.Log(tempEndPos.name);
        IList list = GetJson();
        if(list == null)
        {
            Debug.Log("没有踩到陷阱");
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Each saved entry is the string x followed by y; for example, "34" becomes [34 / 10,
            // 34 % 10] = [3,4]. Because x and y are single digits, this encoding is unambiguous.
            grodIma[int.Parse((string)list[i])/10,int.Parse((string)list[i])%10].sprite = burrowGrid;
        }

    }

    /// <summary>
    /// 初始化字符串
    /// </summary>
    void InitAndSendJson(string str)
    {
        // Merges a trap cell into the saved data. Every existing key of LevelInfo is copied, the
        // string is added to the Grid list unless it is already there, and the whole dictionary is
        // serialized back, so other saved values are kept.
        Dictionary<string,object> dic = new Dictionary<string, object>();
        List<string> list = new List<string>();

        if(!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            
            var tempGrade = MiniJSON.Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary;
            foreach (string curKey in tempGrade.Keys)
            {
                dic.Add(curKey,tempGrade[curKey]);
            }

            IList tempList = GetJson();
            if(tempList != null)
            {
                for (int i = 0; i < tempList.Count; i++)
                {
                    list.Add((string)tempList[i]);
                }
            }
        }
        if(!list.Contains(str))list.Add(str);
        
        if(dic.ContainsKey("Grid"))dic["Grid"] = list;
        else dic.Add("Grid",list);

        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = MiniJSON.Json.Serialize(dic);
    }

    IList GetJson()
    {
        // Returns null when nothing is saved. Otherwise it returns the Grid entry of the saved
        // dictionary as extracted by HCUtils.DicToList, which callers still check for null.
        if(string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            return null;
        }
        else
        {
            return HCUtils.DicToList(MiniJSON.Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary ,"Grid");
        }
    }

    public override void CloseWindow()
    {
        if (obj_Close != null)
        {
            HCUtils.Hide(obj_Close);
        }
        // The mask, the panel and the close callback are handled only after the 0.35-second shrink
        // tween finishes.
        main.transform.DOScale(0f, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
        {
            HCUtils.Hide(zhezhao);
            HCUtils.Hide(main);
            closeAc?.Invoke();
            MonoSingleton<LevelSceneMananger>.Instance.CloseGamePanel();
        });
        if(skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    public override void OpenGameWindow(Action action)
    {
        if (obj_Close != null)
        {
            HCUtils.Hide(obj_Close);
        }
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1f, 0.35f).SetEase(Ease.OutBack);
        closeAc = action;
        InitPanel();

        // There are three cases. A first opening with achievement 14 unfinished plays the intro
        // dialogue after 1 second. A first opening with it finished shows the end state directly.
        // Any later opening restores the close button and, after the opening tween, shows the skip
        // button unless the game has ended (person null).
        if(!aTBaseMananger.isAcieveFinish[14] && !oneInit)
        {
            HCUtils.TimeTween(1f,null,()=>
            {
                ClickDialog();
            });
        }
        else if(!oneInit)
        {
            person.localPosition = tempEndPos.localPosition;
            zhujue.ElementContent.SetBoxState(true);
            muqin.ElementContent.SetBoxState(true);
            bangfei.ElementContent.SetBoxState(true);
            zhujue.Init_Chat(true,"快放了我娘");
            muqin.Init_Chat(true,"呜呜呜呜~");
            bangfei.Init_Chat(true,"我...我们闹着玩儿呢");
            if (obj_Close != null)
            {
                HCUtils.Show(obj_Close);
            }
            oneInit = true;
        }
        else
        {
            if (obj_Close != null)
            {
                HCUtils.Show(obj_Close);
            }
            HCUtils.TimeTween(0.35f,null,()=>
            {
                if(person != null)HCUtils.Show(skipButton.gameObject);
            });
        }
    }

    public void MoveUp()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if (person == null)
        {
            return;
        }
        if (indexX + 1 >= 6 || indexY + 1 >= 7)
        {
            return;
        }
        // MoveUp steps both x and y by +1, and the post-increments store the old cell in lastGrid
        // before moving. The bounds check above keeps the target inside the 6 by 7 board.
        lastGrid = grodIma[indexX++,indexY++];
        isGameOver();
    }

    public void MoveDown()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if (person == null)
        {
            return;
        }
        if (indexX - 1 < 0 || indexY - 1 < 0)
        {
            return;
        }
        // MoveDown is the diagonal step back, -1 on both axes.
        lastGrid = grodIma[indexX--,indexY--];
        isGameOver();
    }

    public void MoveLeft()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if (person == null)
        {
            return;
        }
        if (indexX + 1 >= 6)
        {
            return;
        }
        // MoveLeft steps x by +1 only, and MoveRight below steps y by +1 only; no button lowers x
        // or y alone.
        lastGrid = grodIma[indexX++,indexY];
        isGameOver();
    }

    public void MoveRight()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if (person == null)
        {
            return;
        }
        if (indexY + 1 >= 7)
        {
            return;
        }
        lastGrid = grodIma[indexX,indexY++];
        isGameOver();
    }

    void isGameOver()
    {
        if (indexX < 6 && indexY < 7)
        {
            // The cell type is read from the image's object name, not from its sprite.
            if (grodIma[indexX,indexY].name == "dong")
            {
                person.position = pos[indexX,indexY].position;
                grodIma[indexX,indexY].sprite = burrowGrid;
                // Saving the cell as x then y, e.g. "23", lets Awake repaint this trap on later
                // loads. The burrow sprite also keeps ArrowShow from pointing at it again.
                InitAndSendJson(indexX.ToString() + indexY.ToString());

                HCUtils.Hide(task[0]);
                HCUtils.Show(task[1]);

                HCUtils.Hide(arrUp.gameObject);
                HCUtils.Hide(arrDown.gameObject);
                HCUtils.Hide(arrLeft.gameObject);
                HCUtils.Hide(arrRight.gameObject);
                person.gameObject.SetActive(false);
                if(skipButton.gameObject.activeSelf)
                {
                    HCUtils.Hide(skipButton.gameObject);
                }
                // The fail window opens first, and its callback opens the retry window, whose
                // answers lead to GameAgain or CloseGame.
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(()=>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain,CloseGame,"离成功又靠近了一步！真的不想放弃！",aT_TaskBase_LWY_BELVEVO.achievementID);
                },"要选择正确的路线，才能安全过去，救到母亲！",aT_TaskBase_LWY_BELVEVO.achievementID);

                isFail = true;
                return;
            }
            else if (grodIma[indexX,indexY].name == "zangai")
            {
                // An obstacle ends the attempt like a trap, but leaves the person's position, the
                // save data and isFail untouched.
                HCUtils.Hide(task[0]);
                HCUtils.Show(task[1]);
                person.gameObject.SetActive(false);

                HCUtils.Hide(arrUp.gameObject);
                HCUtils.Hide(arrDown.gameObject);
                HCUtils.Hide(arrLeft.gameObject);
                HCUtils.Hide(arrRight.gameObject);
                if(skipButton.gameObject.activeSelf)
                {
                    HCUtils.Hide(skipButton.gameObject);
                }
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(()=>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain,CloseGame,"离成功又靠近了一步！真的不想放弃！",aT_TaskBase_LWY_BELVEVO.achievementID);
                },"要选择正确的路线，才能安全过去，救到母亲！",aT_TaskBase_LWY_BELVEVO.achievementID);
                return;
            }
            else
            {
                // On a free cell the person is layered, the arrows are rebuilt for the new cell,
                // and the cell just left is marked white as part of the walked path.
                if(isFail)return;
                SetLayer();
                ArrowShow();
                person.position = pos[indexX,indexY].position;
                lastGrid.sprite = whiteGrid;
                // Reaching [5,6] wins. The prop appears after 0.3 seconds, and person is set to
                // null, which makes every Move method return early from then on.
                if(indexX == 5 && indexY == 6)
                {
                    if(skipButton.gameObject.activeSelf)
                    {
                        HCUtils.Hide(skipButton.gameObject);
                    }
                    HCUtils.TimeTween(0.3f,null,()=>
                    {
                        prop.Show();
                    });
                    zhujue.Init_Chat(true,"快放了我娘");
                    muqin.Init_Chat(true,"呜呜呜呜~");
                    bangfei.Init_Chat(true,"我...我们闹着玩儿呢");
                    
                    HCUtils.Hide(arrUp.gameObject);
                    HCUtils.Hide(arrDown.gameObject);
                    HCUtils.Hide(arrLeft.gameObject);
                    HCUtils.Hide(arrRight.gameObject);
                    CloseDialogPanel();
                    Debug.Log("ok");
                    person = null;
                }
            }
        }
    }

    void ArrowShow()
    {
        HCUtils.Hide(arrUp.gameObject);
        HCUtils.Hide(arrDown.gameObject);
        HCUtils.Hide(arrLeft.gameObject);
        HCUtils.Hide(arrRight.gameObject);
        // Each arrow is shown only if its target cell is on the board and still has the default
        // sprite, so visited cells and known trap cells get no arrow. The arrow is placed on that
        // target cell.
        if(indexX+1 < 6 && indexY+1 < 7 && grodIma[indexX+1,indexY+1].sprite == defaultGrid)
        {
            arrUp.transform.localPosition = pos[indexX+1,indexY+1].localPosition;
            HCUtils.Show(arrUp.gameObject);
        }
        if(indexX-1 >= 0 && indexY-1 >= 0 && grodIma[indexX-1,indexY-1].sprite == defaultGrid)
        {
            arrDown.transform.localPosition = pos[indexX-1,indexY-1].localPosition;
            HCUtils.Show(arrDown.gameObject);
        }
        if(indexX+1 < 6 && grodIma[indexX+1,indexY].sprite == defaultGrid)
        {
            arrLeft.transform.localPosition = pos[indexX+1,indexY].localPosition;
            HCUtils.Show(arrLeft.gameObject);
        }
        if(indexY+1 < 7 && grodIma[indexX,indexY+1].sprite == defaultGrid)
        {
            arrRight.transform.localPosition = pos[indexX,indexY+1].localPosition;
            HCUtils.Show(arrRight.gameObject);
        }
    }

    void GameAgain()
    {
        indexX = 0;
        indexY = 0;
        isFail = false;
        HCUtils.Show(person.gameObject);
        HCUtils.Show(task[0]);
        HCUtils.Hide(task[1]);
        person.localPosition = pos[indexX,indexY].localPosition;
        // Only the walked path is reset. Burrow cells keep their sprite, so traps found earlier
        // stay marked for the new try.
        for (int i = 0; i < grodIma.GetLength(0); i++)
        {
            for (int j = 0; j < grodIma.GetLength(1); j++)
            {
                if(grodIma[i,j].sprite == whiteGrid)grodIma[i,j].sprite = defaultGrid;
            }
        }
        ArrowShow();
        HCUtils.Show(skipButton.gameObject);
    }

    void CloseGame()
    {
        CloseDialogPanel();
        muqin.Init_Chat(true,"呜呜呜呜，我的儿啊~");
        bangfei.Init_Chat(true,"哈哈哈哈，就这啊，我还以为有多厉害呢");
        // Declining the retry ends the game with the losing lines; a null person blocks moves and
        // the skip button.
        person = null;
    }

    void SetLayer()
    {
        // Beyond y = 3 the person moves to sibling index 4 instead of last. In a UI hierarchy,
        // later siblings draw on top, so siblings after index 4 then draw over the person.
        if(indexY > 3)
        {
            person.SetSiblingIndex(4);
        }
        else
        {
            person.SetAsLastSibling();
        }
    }

    public void ClickDialog()
    {
        isShowingChat = true;
        // The main character's line is passed as the first callback of a 2-second tween and the
        // reply as the second. Another 2-second tween then opens the board, sets oneInit, and
        // shows the arrows, box states, hint lines and skip button.
        HCUtils.TimeTween(2,()=>
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle("坏女人，放开我娘！",PersonDialogPos.position,true,()=>
            {
                isShowingChat = false;
            });
        },()=>
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle("要我放你娘，就看你有没有这个本事了。",otherDialogPos.position,true,()=>
            {
                isShowingChat = false;
            });
            
            HCUtils.TimeTween(2,null,()=>
            {
                ShowDialogPanel();
                oneInit = true;
                HCUtils.Show(obj_Close);
                ArrowShow();
                zhujue.ElementContent.SetBoxState(true);
                muqin.ElementContent.SetBoxState(true);
                bangfei.ElementContent.SetBoxState(true);
                muqin.Init_Chat(true,"千万当心啊");
                bangfei.Init_Chat(true,"哼哼，先关心你自己吧");
                HCUtils.Show(skipButton.gameObject);
            });
        });
    }

    void ShowDialogPanel()
    {
        HCUtils.Show(dialogPanel.gameObject);
        dialogPanel.DOFade(1,1).SetEase(Ease.Linear);
    }

    void CloseDialogPanel()
    {
        // Slides the panel to local y -500 over 0.5 seconds, then hides it.
        dialogPanel.transform.DOLocalMoveY(-500,0.5f).SetEase(Ease.InBack).OnComplete(()=>
        {
            HCUtils.Hide(dialogPanel.gameObject);
        });
    }

    void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack,10,HCUtils.ConvertToAbsoluteID(aT_TaskBase_LWY_BELVEVO.achievementID,MonoSingleton<LevelSceneMananger>.Instance.levelID,true));
    }

    void SeeAdCallBack(bool f)
    {
        // Only a successful ad skips the game; a failed one only logs.
        if(f)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipGame();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }

    public void OnClickSkipButton()
    {
        SeeAd();
    }

    void SkipGame()
    {
        if(skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
        muqin.Init_Chat(true,"呜呜呜呜~");
        bangfei.Init_Chat(true,"我...我们闹着玩儿呢");
        // grid[41] is board cell [5,6], so the skip puts the person on the goal, and the indices
        // are set to match.
        person.position = grid[41].position;
        indexX = 5;
        indexY = 6;
        HCUtils.Hide(arrUp.gameObject);
        HCUtils.Hide(arrDown.gameObject);
        HCUtils.Hide(arrLeft.gameObject);
        HCUtils.Hide(arrRight.gameObject);
        person = null;
        prop.Show();
        HCUtils.Hide(dialogPanel.gameObject);
        // The panel is hidden at once and scaled to zero, rather than slid away as
        // CloseDialogPanel does.
        dialogPanel.transform.localScale = Vector2.zero;
    }
}
