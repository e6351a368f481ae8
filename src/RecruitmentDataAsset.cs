/*
 * Holds persisted recruitment state as serializable fields behind pass-through properties with no
 * logic of their own. RecruitmentDataAsset tracks recruited person IDs, normal and referral
 * timestamps, cost, cooling flags and first-time markers. RecuitmentDataAsset_New separately
 * tracks recruited IDs, a pending interview count, and renewal timestamps and flags. Both
 * constructors start with an empty ID list and put -1 in most timestamps, so a fresh save begins
 * with nothing recruited. Only the count members and AddPersonIntoMainTable compute anything.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class RecruitmentDataAsset : BaseLocalData
{
    [InspectorLabelChange("已经招聘的人物IDs", true)]
    [SerializeField] List<int> alreadyRecruitedPersonIDs;
    [InspectorLabelChange("已经内推的次数", true)]
    [SerializeField] int alreadyRecruitedIntroductionCount;
    [InspectorLabelChange("普通招聘时间戳", true)]
    [SerializeField] long normalTimeStamp;
    [InspectorLabelChange("内推招聘时间戳", true)]
    [SerializeField] long introductionTimeStamp;
    [InspectorLabelChange("普通招聘花费", true)]
    [SerializeField] int _normalCost;
    [InspectorLabelChange("普通招聘是否在冷却", true)]
    [SerializeField] bool _normalIsCooling;
    [InspectorLabelChange("内推是否在冷却", true)]
    [SerializeField] bool _introductionIsCooling;
    [InspectorLabelChange("第一次普通招聘的时间戳", true)]
    [SerializeField] long _firstNormalCostTimeStamp;
    [InspectorLabelChange("是否是第一次进行内推", true)]
    [SerializeField] bool _isFirstIntroduction;
    [InspectorLabelChange("第一次内推时间戳", true)]
    [SerializeField] long _firstPushesTimeStamp;
    [InspectorLabelChange("剩余内推次数", true)]
    [SerializeField] int _remainPushesCount;

    public int RemainPushesCount
    {
        get { return _remainPushesCount; }
        set { _remainPushesCount = value; }
    }

    public long FirstPushesTimeStamp
    {
        get { return _firstPushesTimeStamp; }
        set { _firstPushesTimeStamp = value; }
    }

    public bool IsFirstIntroduction
    {
        get { return _isFirstIntroduction; }
        set { _isFirstIntroduction = value; }
    }

    public long FirstNormalCostTimeStamp
    {
        get { return _firstNormalCostTimeStamp; }
        set { _firstNormalCostTimeStamp = value; }
    }

    public bool NormalIsCooling
    {
        get { return _normalIsCooling; }
        set { _normalIsCooling = value; }
    }

    public bool IntroductionIsCooling
    {
        get { return _introductionIsCooling; }
        set { _introductionIsCooling = value; }
    }

    public int NormalCost
    {
        get
        {
            return _normalCost;
        }

        set
        {
            _normalCost = value;
        }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so adding or removing through it changes the
    /// saved data directly; the setter replaces the list outright.
    /// </summary>
    public List<int> AlreadyRecruitedPersonIDs
    {
        get
        {
            return alreadyRecruitedPersonIDs;
        }

        set
        {
            alreadyRecruitedPersonIDs = value;
        }
    }

    public long NormalTimeStamp
    {
        get
        {
            return normalTimeStamp;
        }

        set
        {
            normalTimeStamp = value;
        }
    }

    public long IntroductionTimeStamp
    {
        get
        {
            return introductionTimeStamp;
        }

        set
        {
            introductionTimeStamp = value;
        }
    }

    /// <summary>
    /// Counts list entries, so an ID stored twice counts twice.
    /// </summary>
    public int GetCurCount
    {
        get
        {
            return alreadyRecruitedPersonIDs.Count;
        }
    }
    /// <summary>
    /// introductionTimeStamp is not set here and so starts at 0, unlike the other timestamps, which
    /// start at -1; _isFirstIntroduction starts true and the remaining referral count starts at 0.
    /// </summary>
    public RecruitmentDataAsset()
    {
        alreadyRecruitedPersonIDs = new List<int>();
        alreadyRecruitedIntroductionCount = 0;
        normalTimeStamp = -1;
        _normalCost = 0;
        _normalIsCooling = false;
        _introductionIsCooling = false;
        // -1 is the starting value of both first-time timestamps until other code writes them.
        _firstNormalCostTimeStamp = -1L;
        _isFirstIntroduction = true;
        _firstPushesTimeStamp = -1L;
        _remainPushesCount = 0;
    }
}
/// <summary>
/// Separate save block with its own ID list, interview count and renewal state; nothing in it
/// refers to RecruitmentDataAsset.
/// </summary>
[System.Serializable]
public class RecuitmentDataAsset_New : BaseLocalData
{
    [InspectorLabelChange("已经招聘的人物IDs", true)]
    [SerializeField] List<int> alreadyRecruitedPersonIDs;
    [InspectorLabelChange("已经拥有的待面试人数", true)]
    [SerializeField] int toBeInterviewedPersonCount;
    [InspectorLabelChange("剩余续签次数", true)]
    [SerializeField] int remainingRenewCount;
    [InspectorLabelChange("面试时间戳", true)]
    [SerializeField] long faceTestTimeStamp;
    [InspectorLabelChange("续签时间戳", true)]
    [SerializeField] long renewTimeStamp;
    [InspectorLabelChange("面试时间是否在冷却", true)]
    [SerializeField] bool faceTestTimeStampIsCooling;
    [InspectorLabelChange("续签时间是否在冷却", true)]
    [SerializeField] bool renewTimeStampIsCooling;
    [InspectorLabelChange("第一次续签时间戳", true)]
    [SerializeField] long renewFirstTimeStamp;
    [InspectorLabelChange("第一次续签免费", true)]
    [SerializeField] bool firstRennewFree;

    public bool FirstRennewFree
    {
        get
        {
            return firstRennewFree;
        }

        set
        {
            firstRennewFree = value;
        }
    }
    
    public long RenewFirstTimeStamp
    {
        get
        {
            return renewFirstTimeStamp;
        }

        set
        {
            renewFirstTimeStamp = value;
        }
    }
    public bool FaceTestTimeStampIsCooling
    {
        get
        {
            return faceTestTimeStampIsCooling;
        }

        set
        {
            faceTestTimeStampIsCooling = value;
        }
    }

    public bool RenewTimeStampIsCooling
    {
        get
        {
            return renewTimeStampIsCooling;
        }

        set
        {
            renewTimeStampIsCooling = value;
        }
    }

    /// <summary>
    /// Exposes the stored list itself; edits made through it change this asset.
    /// </summary>
    public List<int> AlreadyRecruitedPersonIDs
    {
        get
        {
            return alreadyRecruitedPersonIDs;
        }

        set
        {
            alreadyRecruitedPersonIDs = value;
        }
    }

    public int ToBeInterviewedPersonCount
    {
        get
        {
            return toBeInterviewedPersonCount;
        }

        set
        {
            toBeInterviewedPersonCount = value;
        }
    }

    public int RemainingRenewCount
    {
        get
        {
            return remainingRenewCount;
        }

        set
        {
            remainingRenewCount = value;
        }
    }

    public long FaceTestTimeStamp
    {
        get
        {
            return faceTestTimeStamp;
        }

        set
        {
            faceTestTimeStamp = value;
        }
    }

    public long RenewTimeStamp
    {
        get
        {
            return renewTimeStamp;
        }

        set
        {
            renewTimeStamp = value;
        }
    }

    public RecuitmentDataAsset_New()
    {
        alreadyRecruitedPersonIDs = new List<int>();
        // The pending interview count starts at -1, not 0, while the renewal count starts at 0.
        toBeInterviewedPersonCount = -1;
        remainingRenewCount = 0;
        // The interview, renewal and first-renewal timestamps all start at -1, and firstRennewFree
        // starts true.
        faceTestTimeStamp = -1;
        renewTimeStamp = -1;
        renewFirstTimeStamp = -1;
        faceTestTimeStampIsCooling = false;
        renewTimeStampIsCooling = false;
        firstRennewFree = true;
    }

    /// <summary>
    /// Same value as the list's Count, duplicates included.
    /// </summary>
    public int GetAlreadyRecruitedCount()
    { return alreadyRecruitedPersonIDs.Count; }

    /// <summary>
    /// 将一个随即人物添加到主表里面
    /// </summary>
    /// <returns></returns>
    public int AddPersonIntoMainTable()
    {
        // Integer Random.Range excludes the upper bound, so the ID is a valid index into
        // _staffSprites; with 5 sprites it is 0 to 4. IDs already present are not checked, so the
        // same ID can be added more than once.
        var t_index = Random.Range(0, MonoSingleton<HallRoomSprite>.Instance._staffSprites.Length);
        alreadyRecruitedPersonIDs.Add(t_index);
        return t_index;
    }
}
