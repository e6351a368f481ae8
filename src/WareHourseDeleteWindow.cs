using UnityEngine;

/// <summary>
/// 仓库甩卖后的金币特效
/// </summary>
public class WareHourseDeleteWindow : MonoBehaviour
{
    public ParticleSystem _addGoldEffect;

    public void InitAddGoldEffect()
    {
        _addGoldEffect.gameObject.SetActive(false);
    }

    public void PlayAddGoldEffect()
    {
        _addGoldEffect.gameObject.SetActive(true);
        _addGoldEffect.Play();
    }
}
