/*
 * One reward slot that shows an icon and a running total. InitRewardItem hides and clears the slot
 * and marks it empty with ID -1; SetRewardIcon fills it and shows it; AddRewardCount animates the
 * number up to the new total.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//游戏结束后一处显示的类
public class RewardGameRewardItem : MonoBehaviour
{
    public Image img_Icon;
    public Text txt_Count;
    public int rewardID = -1;
    public int totalCount;

    public void InitRewardItem()
    {
        HCUtils.Hide(gameObject);
        rewardID = -1;
        totalCount = 0;
        img_Icon.sprite = null;
        txt_Count.text = string.Empty;
    }

    public void SetRewardIcon(int _rewardID,Sprite sp_Icon,int _totalCount=0)
    {
        this.rewardID = _rewardID;
        this.totalCount = _totalCount;
        this.img_Icon.sprite = sp_Icon;
        txt_Count.text = this.totalCount.ToString();
        HCUtils.Show(this.gameObject);
    }

    public void AddRewardCount(int _totalCount)
    {
        int rewardStart =this.totalCount;
        int rewardEnd = this.totalCount + _totalCount;
        // totalCount changes at once and only the text lags, so a total read mid-animation is
        // already final.
        this.totalCount = this.totalCount + _totalCount;
        // Example: with a total of 3 and 5 added, the text counts from 3 to 8 over one second, and
        // OnComplete then writes the stored total.
        DOTween.To(() => rewardStart, (x) => rewardStart = x, rewardEnd, 1).OnUpdate(()=> {
            txt_Count.text = rewardStart.ToString();
        }).OnComplete(()=> {
            txt_Count.text = this.totalCount.ToString();
        });
    }
   
}
