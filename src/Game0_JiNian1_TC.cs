/*
 * Runs a swap puzzle in which programmers must be put back into their original slots. InitPanel
 * records each slot's position and draw order, then exchanges the contents of slots 0 and 2. The
 * trigger button links the panel to AT_IssueTask_JNP0 and, on its first press, wires the
 * programmer buttons. Clicking two programmers swaps them, and CheckResult colours each screen and
 * completes the task once every slot holds its own programmer. Closing the panel picks the next
 * guide step from the save flags.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Game0_JiNian1_TC : BaseGamePanel
{
    public List<Transform> programmers;
    public Button trigger_btn;
    public List<Sprite> screen_imgs;
    public AT_IssueTask_JNP0 compTask;
    public List<Image> screens;
    
    
    
    public Button[] pro_btns;
    /// <summary>
    /// poss[slot] is the programmer index now standing in that slot; the puzzle is solved when
    /// poss[i] == i for every i.
    /// </summary>
    List<int> poss;
    bool isComplete;
    /// <summary>
    /// Original local positions indexed by slot, taken before the scramble.
    /// </summary>
    List<Vector3> r_poss;
    List<int> siblingIdxs;
    bool isTriggered;
    
    public override void InitPanel()
    {
        if(isInit) return;
        isInit = true;
        
        InitEvent();
        poss = new List<int>();
        r_poss = new List<Vector3>();
        siblingIdxs = new List<int>();
        
        for (int i = 0; i < programmers.Count; i++)
        {
            Transform pro = programmers[i];
            
            r_poss.Add(pro.localPosition);
            poss.Add(i);
            
            siblingIdxs.Add(pro.GetSiblingIndex());
        }

        // Needs at least three programmers: with three, poss goes from [0,1,2] to [2,1,0].
        int idx = poss[0];
        poss[0] = poss[2];
        poss[2] = idx;
        
        for (int i = 0; i < programmers.Count; i++)
        {
            Transform trans = programmers[i].transform;
            // Each programmer takes the position and draw order of the slot that holds it, so
            // programmer 0 moves to slot 2's place and programmer 2 to slot 0's.
            trans.localPosition = r_poss[poss.IndexOf(i)];
            trans.SetSiblingIndex(siblingIdxs[poss.IndexOf(i)]);
        }
    }

    #region 搬运

    /// <summary>
    /// -1 means nothing is selected.
    /// </summary>
    private int selectedIdx = -1;

    #endregion

    void InitEvent()
    {
        trigger_btn.onClick.RemoveAllListeners();
        trigger_btn.onClick.AddListener(delegate
        {
            // Runs on every press, ahead of the isTriggered guard, so the task keeps this panel
            // even after the game has begun.
            compTask.TriggerGame(this);
            if(isTriggered) return;
            isTriggered = true;
            StartGame();
            // Paints the scrambled start: with three slots, screens 0 and 2 get the wrong sprite
            // and screen 1 gets the right one.
            CheckResult();
        });
    }

    void StartGame()
    {
        for (int i = 0; i < pro_btns.Length; i++)
        {
            var idx = i;
            var pro_btn = pro_btns[i];
            pro_btn.onClick.RemoveAllListeners();
            pro_btn.onClick.AddListener(delegate
            {
                // isComplete freezes the board once it is solved.
                if (isComplete)
                    return;
                ClickProgramer(idx);
            });
        }
    }

    void ClickProgramer(int clickIdx)
    {

        if (clickIdx == selectedIdx)
        {
            programmers[clickIdx].GetChild(0).GetComponent<Image>().color = new Color(255, 255, 255, 255);
            HCUtils.Hide(programmers[clickIdx].GetChild(2));
            selectedIdx = -1;
        }
        else
        {
            if (selectedIdx < 0)
            {
                selectedIdx = clickIdx;
                // Selection shows as a transparent child 0 image and a visible child 2.
                programmers[selectedIdx].GetChild(0).GetComponent<Image>().color = new Color(255, 255, 255, 0);
                HCUtils.Show(programmers[selectedIdx].GetChild(2));
            }
            else 
            {
                // 互相交换位置
                var lastPro = programmers[selectedIdx];
                var nowPro = programmers[clickIdx];
                
                lastPro.GetChild(0).GetComponent<Image>().color = new Color(255, 255, 255, 255);
                HCUtils.Hide(lastPro.GetChild(2));
                
                Vector3 _pos = nowPro.localPosition;
                nowPro.localPosition = lastPro.localPosition;
                lastPro.localPosition = _pos;
                
                // Draw order moves with the position so that overlaps layer as they did in the
                // original slot.
                int _sIdx = nowPro.GetSiblingIndex();
                nowPro.SetSiblingIndex(lastPro.GetSiblingIndex());
                lastPro.SetSiblingIndex(_sIdx);
                

                // Example: with poss [2,1,0], select 0 then click 2. clickSlot is 0 and
                // selectedSlot is 2, poss becomes [0,1,2] and the check passes.
                int clickSlot = poss.IndexOf(clickIdx);
                int selectedSlot = poss.IndexOf(selectedIdx);
                
                poss[clickSlot] = selectedIdx;
                poss[selectedSlot] = clickIdx;

                selectedIdx = -1;
                CheckResult();
            }
        }
    }

    void CheckResult()
    {
        bool isTrue = true;
        for (int i = 0; i < poss.Count; i++)
        {
            if (i != poss[i])
            {
                // screen_imgs[0] marks a wrong slot and screen_imgs[1] a right one; screens needs
                // one entry per slot.
                screens[i].sprite = screen_imgs[0];
                isTrue = false;
            }
            else
            {
                screens[i].sprite = screen_imgs[1];
            }
        }

        if (isTrue)
        {
            isComplete = true;
            if(compTask!=null) compTask.CompleteTask(Vector3.zero);
        }

    }
    
    void RandomArrayOrder<T>(List<T> lt)
    {
        System.Random random = new System.Random();
        for(int i=lt.Count-1;i>0;i--){
            int j = random.Next(i+1);
            T temp = lt[i];
            lt[i] = lt[j];
            lt[j] = temp;
        }
    }

    public override void CloseWindow()
    {
        Camera.main.GetComponent<MobileTouchCamera>().ScaleCameTo(1, 0.2f);
        base.CloseWindow();
        
        // 判断是哪个流程
        if (NewGuideMgr.instance != null)
        {
            // When AT_IssueTask_JNP0 calls this, the base-2 flag decides the path: if it is set,
            // step 24 runs and then loads the DH scene; if not, step 25 runs.
            if (MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase2)
            {
                MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isFirstEnterNewScene = true;
                NewGuideMgr.instance.StartGuide(24, () =>
                {
                    MonoSingleton<SceneTranslation>.Instance.LoadScene("DH");
                });
            }
            else
            {
                // Registers the right entry as the new-scene navigation node before step 25
                // starts.
                NewGuideNavNode navNode = (MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide).right_entry.GetComponent<NewGuideNavNode>();
                navNode.guideName = GuideNavNodeName.NEWSCENE_ENTER;
                NewGuideNavNode.AddNavNodeInDic(navNode.guideName, navNode);
                
                NewGuideMgr.instance.StartGuide(25);
            }
        }
        
        
    }
}
