/*
 * Runs an ordered-click puzzle. InitData deals sprite 0 plus three random pool sprites into
 * windowOfColors (window slot → sprite index), shuffles them and repaints the windows. The player
 * must click the windows showing sprites 0, 1, 2 and so on. A correct click refills that window
 * from sp_idxs until the pool runs out, and any wrong click redeals everything.
 */
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.UI.Image;
//成就：西藏避暑胡同
public class AT_Base_XiZangBiYanHu : AT_IssueTask
{
    public List<ElementContent> windows;
    public List<Sprite> windowSprites;
    private int clickIdx;//下一个点击窗口的序列
    //用来记录开始时的点击窗口
    private bool isStartGame;
    private List<int> sp_idxs;/// 存放图片依序ID的数组
    private List<int> windowOfColors;  // 窗口依序的索引数组 
    private bool isComplete;
    public override void InitTask()
    {
        base.InitTask();
        sp_idxs = new List<int>();
        windowOfColors = new List<int>();
        InitData();
    }

    protected override void InitATItem()
    {
        base.InitATItem();

        for (int i = 0; i < windows.Count; i++)
        {
            int index = i;
            windows[i].SetL_ClickAction(() =>
            {
                ClickWindowOfIndex(index);
            });
        }
    }
    private void InitData()//初始化数据
    {
        windowOfColors.Clear();
        sp_idxs.Clear();
        clickIdx = 0;
        //初始化序列数组
        for (int i = 0; i < windowSprites.Count; i++)
        {
            // Sprite 0 stays out of the pool because it is always dealt. At least four sprites are
            // needed for the three draws below.
            if (i != 0)
            {
                sp_idxs.Add(i);
            }
        }
        //添加第一个（必定白色）
        windowOfColors.Add(0);
        //随机剩下的3个
        for (int j = 0; j < 3; j++)
        {
            int r = Random.Range(0, sp_idxs.Count);
            windowOfColors.Add(sp_idxs[r]);
            sp_idxs.RemoveAt(r);
        }
        //打乱
        for (int j = 0; j < windowOfColors.Count; j++)
        {
            int r = Random.Range(0, windowOfColors.Count);
            int t = windowOfColors[j];
            windowOfColors[j] = windowOfColors[r];
            windowOfColors[r] = t;
        }
        isStartGame = false;
        UpdateWindowColor();
    }
    private void ClickWindowOfIndex(int clickWindowIdx)
    {
        if (isComplete) return;
        if (windowOfColors.IndexOf(clickIdx) == clickWindowIdx)
        {
            clickIdx++;
            int spIdx = clickIdx;
            if (sp_idxs.Count > 0)
            {
                //存在随机到正常序列图片的情况
                if (windowOfColors.IndexOf(clickIdx) >= 0)
                {
                    // If sprite clickIdx is already showing, a random pool sprite is dealt
                    // instead. Example with six sprites and windows [3,0,5,1]: clicking window 1
                    // sets clickIdx to 1, which window 3 already shows, so window 1 gets 2 or 4.
                    int r = Random.Range(0, sp_idxs.Count);
                    spIdx = sp_idxs[r];
                }
                sp_idxs.RemoveAt(sp_idxs.IndexOf(spIdx));
                windowOfColors[clickWindowIdx] = spIdx;
                UpdateWindowColor();

            }
            else
            {
                //点击完成最后一个，完成任务
                if (clickIdx == windowSprites.Count)
                {
                    isComplete = true;
                    CompleteTask(Vector3.zero);
                }
            }
        }
        else
        {
            InitData();
        }
    }
    private void UpdateWindowColor()//更新窗口颜色
    {
        for (int i = 0; i < windows.Count; i++)
        {
            // An index error for a window past the four entries of windowOfColors is swallowed,
            // and that window keeps its sprite.
            try
            {
                windows[i].SprteR.sprite = windowSprites[windowOfColors[i]];
            }
            catch { }
            
        }
    }
}
