using UnityEngine;

/// <summary>
/// 两格转转之间的乘号，未解锁的天数显示锁定样式
/// </summary>
public class SignRollChengHaoItem : MonoBehaviour
{
    public GameObject obj_Lock;
    public GameObject obj_Unlock;

    public void SetLockState(bool isLock)
    {
        obj_Lock.SetActive(isLock);
        obj_Unlock.SetActive(!isLock);
    }
}
