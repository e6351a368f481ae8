/*
 * Keeps one of several particle effects following a target object until the target deactivates
 * itself. SetUseState picks the effect by the level's effect type, shows it and starts tracking in
 * Update; SetUnUseState hides it and frees this component so ATShowEffectMgr can hand it out
 * again.
 */
using UnityEngine;

//显示物体的特效的类
public class ATEffect : MonoBehaviour
{
    [HideInInspector]
    public GameObject obj_Target;
    GameObject nowChoose_Effect;
    public GameObject[] effects;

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
            // The effect follows the target every frame, and releases itself once the target's own
            // active flag is off.
            this.nowChoose_Effect.transform.position = obj_Target.transform.position;
            if (!obj_Target.activeSelf)
            {
                SetUnUseState();
            }
        }
    }

    private void Awake()
    {
        for (int i = 0; i < effects.Length; i++)
        {
            HCUtils.Hide(effects[i]);
        }
    }
    public void SetUseState(GameObject target)
    {
        // The effect type is cast to int and used as an index, so the effects array must be
        // ordered to match the enum.
        nowChoose_Effect = effects[(int)MonoSingleton<LevelSceneMananger>.Instance.GetEffectType()];

        this.obj_Target= target;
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
