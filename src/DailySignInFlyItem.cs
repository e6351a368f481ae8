/*
 * Flying reward token: Init must run first to store the gold and power targets and record the
 * start position. GoldFly or PowerFly then shows the count, scales to 1.2 and moves to the
 * matching target in 0.68 s; on arrival it hides its parts, jumps back to the start and runs the
 * callbacks.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class DailySignInFlyItem : MonoBehaviour
{
    Transform trans_GoldTarget;
    Transform trans_PowerTarget;
    public GameObject obj;
    public GameObject obj_Cheng;
    public Text txt_YellowCount;
    public Text txt_BlueCount;
    Vector2 startPos;

    public void GoldFly(int count, TweenCallback callBack, TweenCallback powerEndCallBack = null)
    {
        HCUtils.Show(txt_YellowCount.gameObject);
        txt_YellowCount.text = count.ToString();
        HCUtils.Show(obj_Cheng.gameObject);
        HCUtils.Show(obj);
        transform.DOScale(1.2f, 0.67f);
        transform.DOMove(trans_GoldTarget.transform.position, 0.68f).OnComplete(() =>
        {
            HCUtils.Hide(obj);
            HCUtils.Hide(txt_YellowCount.gameObject);
            HCUtils.Hide(obj_Cheng.gameObject);
            ResetItem();
            // callBack runs before powerEndCallBack, and each is skipped when null.
            callBack?.Invoke();
            powerEndCallBack?.Invoke();
        });
    }
    public void PowerFly(int count, TweenCallback callBack = null)
    {
        HCUtils.Show(txt_BlueCount.gameObject);
        txt_BlueCount.text = count.ToString();
        HCUtils.Show(obj);
        transform.DOScale(1.2f, 0.67f);
        transform.DOMove(trans_PowerTarget.transform.position, 0.68f).OnComplete(() =>
        {
            HCUtils.Hide(obj);
            HCUtils.Hide(txt_BlueCount.gameObject);
            ResetItem();
            callBack?.Invoke();
        });
    }

    public void Init(Transform _goldTarget, Transform _powerTarget)
    {
        trans_GoldTarget = _goldTarget;
        trans_PowerTarget = _powerTarget;
        // startPos is captured here, so the object must be at its resting place when Init is
        // called; ResetItem returns it there after each flight.
        startPos = transform.position;
        HCUtils.Hide(obj);
        HCUtils.Hide(obj_Cheng.gameObject);
        HCUtils.Hide(txt_YellowCount.gameObject);
        HCUtils.Hide(txt_BlueCount.gameObject);
    }

    void ResetItem()
    {
        transform.position = startPos;
    }
}
