/*
 * Holds the reward cards. InitGamePocker turns every card face down and makes it clickable, and
 * ClickPai, hooked to each card's click event, makes all cards unclickable so later clicks are
 * ignored.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class RewardGamePaiControl : MonoBehaviour
{
    public List<RewardGamePocker> pockers = new List<RewardGamePocker>();
    public Sprite[] sprite_Icons;
  
    public void InitGamePocker(List<int> typeList)
    {
        for (int i = 0; i < pockers.Count; i++)
        {
            pockers[i].ResetDisPlay();
            pockers[i].isCanClick = true;
        }
    }

    public void ClickPai(int index)
    {
        Debug.Log("点击了"+index);
        //禁用点击
        for (int i = 0; i < pockers.Count; i++)
        {
            pockers[i].isCanClick = false;
        }
    }
}
