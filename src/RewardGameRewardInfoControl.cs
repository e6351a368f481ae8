/*
 * Adds won rewards into a fixed set of display slots. GetReward adds the count to the slot already
 * showing that reward ID; otherwise it claims the first empty slot, assigns the ID and icon, and
 * then adds. GetGameReward returns the ID and total of every filled slot as two parallel lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//游戏奖励获得显示的控制
public class RewardGameRewardInfoControl : MonoBehaviour
{
    public List<RewardGameRewardItem> rewardItems = new List<RewardGameRewardItem>();

    public Sprite[] sprite_Icons;

    RewardGameRewardItem nowAddItem;

    public void InitRewardItem()
    {
        for (int i = 0; i < rewardItems.Count; i++)
        {
            rewardItems[i].InitRewardItem();
        }
    }

    public void GetReward(int rewardID,int rewardCount)
    {
        nowAddItem = GetRewardGameItem(rewardID);
        if (nowAddItem == null)
        {
            Debug.Log("无 拉起新的");
            // Empty slots carry ID -1 after InitRewardItem, so searching for -1 finds a free slot.
            nowAddItem = GetRewardGameItem(-1);
            if (nowAddItem == null)
            {
                // When every slot holds another ID, the reward is dropped and an error is logged.
                Debug.LogError("奖励生成有问题 请检查！");
                return;
            }
            // rewardID also serves as the index into sprite_Icons.
            nowAddItem.SetRewardIcon(rewardID, sprite_Icons[rewardID]);
        }
        nowAddItem.AddRewardCount(rewardCount);
    }

    public (List<int>,List<int>) GetGameReward()
    {
        List<int> rewardIDs = new List<int>();
        List<int> rewardCounts = new List<int>();
        for (int i = 0; i < this.rewardItems.Count; i++)
        {
            if (rewardItems[i].rewardID != -1)
            {
                rewardIDs.Add(rewardItems[i].rewardID);
                rewardCounts.Add(rewardItems[i].totalCount);
            }
        }
        // Index i in both lists refers to the same slot, in slot order.
        return (rewardIDs, rewardCounts);
    }

    RewardGameRewardItem GetRewardGameItem(int rewardID)
    {
        for (int i = 0; i < this.rewardItems.Count; i++)
        {
            if (rewardID == this.rewardItems[i].rewardID)
            {
                return rewardItems[i];
            }
        }
        return null;
    }
  
}
