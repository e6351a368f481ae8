/*
 * Singleton that holds the scene's named pools, so other code reaches each PoolCaCheObj through
 * MonoSingleton<PoolManager>.Instance.
 */
using UnityEngine;

public class PoolManager : MonoSingleton<PoolManager>
{

    [UnityEngine.HeaderAttribute("cache")]
    public PoolCaCheObj chatModel;
    public PoolCaCheObj ghostModel;
    public PoolCaCheObj aTCountShowChatModel;
    public PoolCaCheObj aTRewardModel;
    public PoolCaCheObj aTTriggerChatModel;
    public PoolCaCheObj atFindEffect;
    public PoolCaCheObj atShowNameEffect;

    
}
