/// <summary>
/// 对象池中的元素
/// </summary>
public interface IPoolCaCheElement
{
    void InPool(float delay);
    void OutPool(PoolCaCheObj _poolCache);
}
