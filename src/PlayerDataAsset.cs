/*
 * Serializable record of player resources and sign-in data. Each field is exposed through a plain
 * get/set property with no checks, so callers enforce every rule, such as cooldown timing or day
 * counting. The only logic is CheckGoldCountIsEnough, a comparison that does not spend gold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 人物信息：金币、体力与签到。
/// </summary>
[Serializable]
public class PlayerDataAsset : BaseLocalData
{
    [InspectorLabelChange("金币数量", true)]
    [SerializeField] private int goldCount;
    [InspectorLabelChange("体力数量", true)]
    [SerializeField] private int physicalStrengthCount;
    [InspectorLabelChange("体力是否冷却中", true)]
    [SerializeField] private bool physicalStrengthIsCooling;
    [InspectorLabelChange("下次恢复体力的时间戳（-1为无）", true)]
    [SerializeField] private long nextTimephysicalStrengthTimeStamp = -1;

    [InspectorLabelChange("今日进入关卡次数", true)]
    [SerializeField] private int todayEnterLevelCount;
    [InspectorLabelChange("最后登录日期（yyyyMMdd）", true)]
    [SerializeField] private string lastLogInTime = "";
    [InspectorLabelChange("今日是否可签到", true)]
    [SerializeField] private bool isCanSignIn_Daily;
    [InspectorLabelChange("最后签到时间戳", true)]
    [SerializeField] private string lastSignInTime = "";
    [InspectorLabelChange("最后签到的转转结果", true)]
    [SerializeField] private List<int> lastSignInResult = new List<int>();
    [InspectorLabelChange("连续签到天数", true)]
    [SerializeField] private int continueSignInDays;
    [InspectorLabelChange("本轮签到天数", true)]
    [SerializeField] private int signInDays;
    [InspectorLabelChange("累计签到天数", true)]
    [SerializeField] private int signInToTalDays;
    [InspectorLabelChange("签到天数奖励是否已领取", true)]
    [SerializeField] private List<bool> contineSignInIsGetReward = new List<bool>() { false, false, false, false, false, false, false };

    public int GoldCount { get => goldCount; set => goldCount = value; }
    public int PhysicalStrengthCount { get => physicalStrengthCount; set => physicalStrengthCount = value; }
    public bool PhysicalStrengthIsCooling { get => physicalStrengthIsCooling; set => physicalStrengthIsCooling = value; }
    public long NextTimephysicalStrengthTimeStamp { get => nextTimephysicalStrengthTimeStamp; set => nextTimephysicalStrengthTimeStamp = value; }

    public int TodayEnterLevelCount { get => todayEnterLevelCount; set => todayEnterLevelCount = value; }
    public string LastLogInTime { get => lastLogInTime; set => lastLogInTime = value; }
    public bool IsCanSignIn_Daily { get => isCanSignIn_Daily; set => isCanSignIn_Daily = value; }
    public string LastSignInTime { get => lastSignInTime; set => lastSignInTime = value; }
    /// <summary>
    /// The list setters replace the stored reference and the getters return the same list, so edits
    /// made through a getter change saved data directly.
    /// </summary>
    public List<int> LastSignInResult { get => lastSignInResult; set => lastSignInResult = value; }
    public int ContinueSignInDays { get => continueSignInDays; set => continueSignInDays = value; }
    public int SignInDays { get => signInDays; set => signInDays = value; }
    public int SignInToTalDays { get => signInToTalDays; set => signInToTalDays = value; }
    public List<bool> ContineSignInIsGetReward { get => contineSignInIsGetReward; set => contineSignInIsGetReward = value; }

    /// <summary>
    /// 金币是否足够支付 _cost
    /// </summary>
    public bool CheckGoldCountIsEnough(int _cost)
    {
        // An equal amount counts as enough, e.g. 100 gold covers a cost of 100 but not 101.
        return goldCount >= _cost;
    }
}
