/*
 * Pools ATEffect and ATTopEffect components so callers can attach a highlight to a target
 * GameObject. Init resets every pooled effect to unused at start. The getters hand out the first
 * unused entry; when every entry is busy, they clone the first entry under this transform and add
 * the clone to the list. The lists grow here but never shrink, and each needs at least one entry
 * assigned for cloning to work.
 */
using System.Collections.Generic;
using UnityEngine;

//显示物体的特效目标的类
public class ATShowEffectMgr : MonoSingleton<ATShowEffectMgr>
{
    public List<ATEffect> effects = new List<ATEffect>();
    public List<ATTopEffect> topEffect = new List<ATTopEffect>();

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    public void Init()
    {
        //初始化所有的特效为未使用状态
        for (int i = 0; i < effects.Count; i++)
        {
            effects[i].SetUnUseState(); 
        }
        for (int i = 0; i < topEffect.Count; i++)
        {
            topEffect[i].SetUnUseState();
        }
    }

    public void SetEffect(GameObject target)
    {
        GetEffect().SetUseState(target);
    }
    public void SetTopEffect(GameObject target)
    {
        GetTopEffect().SetUseState(target);
    }

    ATEffect GetEffect()
    {
        for (int i = 0; i < effects.Count; i++)
        {
            if (!effects[i].GetIsUsing)
            {
                // Resets a free entry so it starts hidden with no target before the caller's
                // SetUseState.
                effects[i].SetUnUseState();
                return effects[i];
            }
        }
        //无可用的了
        ATEffect newEffect= Instantiate(effects[0],Vector3.zero,Quaternion.identity,this.transform).GetComponent<ATEffect>();
        newEffect.SetUnUseState();
        effects.Add(newEffect);
        return newEffect;
    }
    ATTopEffect GetTopEffect()
    {
        for (int i = 0; i < topEffect.Count; i++)
        {
            if (!topEffect[i].GetIsUsing)
            {
                topEffect[i].SetUnUseState();
                return topEffect[i];
            }
        }
        //无可用的了
        ATTopEffect newTopEffect = Instantiate(topEffect[0], Vector3.zero, Quaternion.identity, this.transform).GetComponent<ATTopEffect>();
        newTopEffect.SetUnUseState();
        topEffect.Add(newTopEffect);
        return newTopEffect;
    }

}
