/*
 * Two recruit config sections. RecruitCFGDataAsset_New holds flat counts, limits, cooldowns and
 * rates for face tests and renews; RecruitCFGDataAsset holds a normal and a gold-medal RecruitCFG
 * plus a max count.
 */
using System;
using UnityEngine;


#region New 卡池表
[Serializable]
public class RecruitCFGDataAsset_New : BaseCFG
{
    public int _faceTestPerCount;//面试扣次数
    public int _faceTestMaxCount;//面试上限
    public int _faceTestCoolingTime;//面试CD
    public float _faceTestSuccessRate;//面试概率
    public int   _renewMaxNumberCount;  //刷新扣次数
    public int  _renewCoolingTime;//刷新冷却时间
    public float  _renewSuccessRate;//刷新
    public int  _renewMaxCount;//刷新最大上限
}
#endregion

#region Old 
[Serializable]
public class RecruitCFG
{
    //单次抽卡花费
    public int _cost;
    //普通招募最小值
    public int _minRecuit;
    //普通招募最大值
    public int _maxRecuit;
    /// <summary>
    /// 冷却时间
    /// </summary>
    public int _timecooling;
    //人才上限
    public int _upperLimit;

}


// The attribute still applies to RecruitCFGDataAsset, because the #endregion between them is a
// preprocessor line, not code.
[Serializable]
#endregion
public class RecruitCFGDataAsset:BaseCFG
{
   public RecruitCFG _normal;
   public RecruitCFG _goldMedal;
   //最大抽卡数
   public int _maxCount;
   
}
