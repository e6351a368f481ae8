/*
 * One flippable reward card. InitPocker fills in its icon, count, reward type and index.
 * ResetDisPlay shows the back or the front face by turning the hidden face image edge-on at 90
 * degrees on Y. A click while clickable raises OnPockerClick with the card index and then calls
 * Rotate, which runs two 0.2-second tweens and raises OnPockerClicked when both finish.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardGamePocker : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until InitPocker assigns a type.
    /// </summary>
    public int rewardType = -1;//代表卡牌
    public Image img_Icon;//奖励图标
    public Text txt_Count;//奖励数量

    public int pockerIndex = 0;
    public bool isCanClick;

    public GameObject obj_Guang;

    public Image img_Lock;//未开的
    public Image img_Unlock;//开的
    public DisPlayState disPlayState = DisPlayState.Back;

    public delegate void PockerClick(int pockerIndex);
    public event PockerClick OnPockerClick;
    public delegate void PockerClicked();
    public event PockerClicked OnPockerClicked;
    float rotateTime = 0.2f;

   
     
    //点击的回调
    public void Z_BtnClick_CLickPai()
    {
        if (!isCanClick)
        {
            return;
        }
        // The click event fires before the flip starts, so a listener can disable every card while
        // this one turns.
        OnPockerClick?.Invoke(this.pockerIndex);
        Rotate();
    }
  
    //初始化
    public void InitPocker(Sprite spriteIcon, int count,int type,int _paiIndex)
    {
        this.img_Icon.sprite = spriteIcon;
        this.txt_Count.text = count.ToString();
        this.rewardType = type;
        this.pockerIndex = _paiIndex;
    }

    public void ResetDisPlay( bool isLock=true)
    {
        // Resetting always leaves the card unclickable; callers enable clicking afterwards, as
        // InitGamePocker does.
        isCanClick = false;
        if (isLock)
        {
            disPlayState = DisPlayState.Back;
        }
        else
        {
            disPlayState = DisPlayState.Font;
        }

        //状态调整
        if (disPlayState == DisPlayState.Back)
        {
            img_Lock.transform.eulerAngles = Vector3.zero;
            img_Unlock.transform.eulerAngles = new Vector3(0, 90, 0);
        }
        else
        {
            img_Unlock.transform.eulerAngles = Vector3.zero;
            img_Lock.transform.eulerAngles = new Vector3(0, 90, 0);
        }
    }

    

    //翻转
    public void Rotate(Action callback =null)
    {
        // The state becomes front immediately, before either tween finishes.
        disPlayState = DisPlayState.Font;
        img_Lock.transform.DORotate(new Vector3(0, 90, 0),rotateTime).OnComplete(() => {
            // The front face starts turning only after the back face is edge-on, so the two faces
            // never move at the same time.
            img_Unlock.transform.DORotate(new Vector3(0, 0, 0), rotateTime).OnComplete(() => {
                callback?.Invoke();
                OnPockerClicked?.Invoke();
            }) ;
        });
    }

    public enum DisPlayState
    {
        Font,
        Back,
    }
}
