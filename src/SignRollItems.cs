using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到转转的一格：转动时不断换数字，停下时显示结果并回调自己的序号
/// </summary>
public class SignRollItems : MonoBehaviour
{
    public Text txt_Num;
    public Text txt_Days;
    public Image img_Di;
    public GameObject obj_Lock;
    [InspectorLabelChange("换数字间隔", true)]
    public float rollInterval = 0.05f;

    private int index;
    private Action<int> stopCallBack;
    private string result;
    private bool isRolling;
    private float timer;

    public void Init(int _index, Action<int> _stopCallBack)
    {
        index = _index;
        stopCallBack = _stopCallBack;
    }

    public void SetDays(string days, bool isLock)
    {
        txt_Days.text = days;
        if (isLock)
            HCUtils.Show(obj_Lock);
        else
            HCUtils.Hide(obj_Lock);
    }

    public void SetDi(Sprite sprite)
    {
        img_Di.sprite = sprite;
    }

    public void SetNum(int num)
    {
        txt_Num.text = num.ToString();
    }

    public void StartRoll(string _result)
    {
        result = _result;
        timer = 0;
        isRolling = true;
    }

    public void EndRoll()
    {
        isRolling = false;
        txt_Num.text = result;
        stopCallBack?.Invoke(index);
    }

    private void Update()
    {
        if (!isRolling)
            return;
        timer += Time.deltaTime;
        if (timer >= rollInterval)
        {
            timer = 0;
            txt_Num.text = UnityEngine.Random.Range(5, 10).ToString();
        }
    }
}
