/*
 * Shows one fixed effect object at a target's position and mirrors whether the target is visible
 * in the hierarchy. If the target's own flag is on but a parent is inactive, the effect is hidden
 * and the entry stays reserved. Once the target is active in the hierarchy again, the effect is
 * shown and resumes tracking.
 */
using UnityEngine;

public class ATTopEffect : MonoBehaviour
{
    private GameObject obj_Target;
    public GameObject nowChoose_Effect;
    bool isUsing;
    public bool GetIsUsing
    {
        get { return isUsing; }
    }
    // Update is called once per frame
    void Update()
    {
        if (!isUsing)
        {
            return;
        }
        if (obj_Target != null)
        {
            //自身消失
            if (!obj_Target.activeInHierarchy)
            {
                if (obj_Target.activeSelf)
                {
                    HCUtils.Hide(nowChoose_Effect.gameObject);
                }
            }
            //自身激活
            else
            {
                this.nowChoose_Effect.transform.position = obj_Target.transform.position;
                if (obj_Target.activeSelf)
                {
                    if (!nowChoose_Effect.activeSelf)
                    {
                        HCUtils.Show(nowChoose_Effect.gameObject);
                    }
                }
            }

            // Since activeSelf false implies activeInHierarchy false, the entry is released only
            // when the target itself is deactivated; a hidden parent alone keeps it reserved.
            if ((!obj_Target.activeSelf) && (!obj_Target.activeInHierarchy))
            {
                SetUnUseState();
            }
        }
    }

    public void SetUseState(GameObject target)
    {
        this.obj_Target = target;
        HCUtils.Show(nowChoose_Effect);
        isUsing = true;
    }

    public void SetUnUseState()
    {
        isUsing = false;
        obj_Target = null;
        if (nowChoose_Effect != null)
        {
            HCUtils.Hide(nowChoose_Effect.gameObject);
        }
    }

}
