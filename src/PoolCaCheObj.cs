/*
 * Object pool for one prefab, loaded either from a Resources path or from an assigned prefab. Get
 * reuses the first stored element, or instantiates a new one when none is stored; it then
 * reparents and activates the element and calls OutPool so the element knows which pool to return
 * to. Push deactivates and stores an element, destroys it once poolMaxCount elements are already
 * stored, or, when a delay is given, does this in a coroutine afterwards. tempMono and tempObj are
 * shared scratch fields that every Get overwrites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolCaCheObj : MonoBehaviour
{
    /// <summary>
    /// Holds only idle elements; Get removes each element it hands out.
    /// </summary>
    public List<PoolCaCheElement> Pool { get { return poolComponetList; } }
    [HideInInspector]
    protected List<PoolCaCheElement> poolComponetList = new List<PoolCaCheElement>();
    
    /// <summary>
    /// Chooses whether Get loads prefName through Resources.Load or clones the assigned prefab.
    /// </summary>
    public ResFrom res;
    public enum CacheType
    {
        WithComponet,
        OnlyGameObject,
    }
    public enum ResFrom
    {
        Prefab,
        Resources,
    }
    public string prefName;
    public GameObject prefab;
    /// <summary>
    /// Caps the number of stored idle elements, not the total number of instances; with 0, every
    /// pushed element is destroyed.
    /// </summary>
    public int poolMaxCount;
    /// <summary>
    /// The component found by this type name must derive from PoolCaCheElement, or the as-cast
    /// yields null.
    /// </summary>
    public string componetName;
    private PoolCaCheElement tempMono;
    private GameObject tempObj;

    public virtual T Get<T>(Transform parentTran=null) where T : PoolCaCheElement
    {
        // When the pool is empty, a new instance is created under parentTran; a null parent places
        // it at the scene root.
        if (poolComponetList.Count <= 0)
        {
            if (res == ResFrom.Resources)
            {
                tempObj = Instantiate(Resources.Load(prefName),parentTran) as GameObject;
            }
            else
            {
                tempObj = Instantiate(prefab, parentTran);
            }
            tempMono = tempObj.GetComponent(componetName) as PoolCaCheElement;
        }
        else
        {
            // Index 0 is taken, so elements are reused in the order they were pushed.
            tempMono = poolComponetList[0];
            tempObj = tempMono.gameObject;
            // SetParent keeps the world position by default, so a reused element stays where it
            // last was.
            tempObj.transform.SetParent(parentTran);
            try
            {
                poolComponetList.Remove(tempMono);
            }
            catch (System.Exception e)
            {
            }
        }
        tempObj.SetActive(true);
        tempMono.OutPool(this);
        return tempMono as T;
    }
    /// <summary>
    /// Works like the other overload, and also sets the position after activation: local to the
    /// parent when isLocalPos is true, world position otherwise.
    /// </summary>
    public virtual T Get<T>( Vector3 position,Transform parentTran = null,bool isLocalPos=true) where T : PoolCaCheElement
    {
        if (poolComponetList.Count <= 0)
        {
            if (res == ResFrom.Resources)
            {
                tempObj = Instantiate(Resources.Load(prefName), parentTran) as GameObject;
            }
            else
            {
                tempObj = Instantiate(prefab, parentTran);
            }
            tempMono = tempObj.GetComponent(componetName) as PoolCaCheElement;
        }
        else
        {
            tempMono = poolComponetList[0];
            tempObj = tempMono.gameObject;
            tempObj.transform.SetParent(parentTran);
            try{ poolComponetList.Remove(tempMono); }
            catch (System.Exception e){}
        }
        tempObj.SetActive(true);
        if (isLocalPos) tempObj.transform.localPosition = position;
        else tempObj.transform.position = position;
       
        tempMono.OutPool(this);
        return tempMono as T;
    }
    
    
    public virtual void Push<T>(T mono, float delaytime =0) where T: PoolCaCheElement
    {
        if (delaytime > 0)
        {
            StartCoroutine(PushYield(mono, delaytime));
            return;
        }
        // An element that is already stored is only hidden again, so pushing it twice does not add
        // a duplicate.
        if (poolComponetList.Contains(mono))
        {
            mono.gameObject.SetActive(false);
            return;
        }
        // Example: with poolMaxCount 5 and five idle elements stored, a sixth pushed element is
        // destroyed instead of stored.
        if (poolComponetList.Count >= poolMaxCount)
        {
            Destroy(mono.gameObject);
            return;
        }
        if ( null!= mono)
        {
            mono.gameObject.SetActive(false);
            poolComponetList.Add(mono);
        }
    }

    protected System.Collections.IEnumerator PushYield(PoolCaCheElement mono,float delayTime)
    {
        // After the wait, the same duplicate, cap and store checks as in Push run, and any
        // exception is logged inside the coroutine.
        yield return new WaitForSeconds(delayTime);
        try
        {
            if (poolComponetList.Contains(mono))
            {
                mono.gameObject.SetActive(false);
                yield break;
            }
            if (poolComponetList.Count >= poolMaxCount)
            {
                Destroy(mono.gameObject);
                yield break;
            }
            if (null != mono)
            {
                mono.gameObject.SetActive(false);
                poolComponetList.Add(mono);
            }
        }
        catch (Exception error)
        {
            Debug.Log(error); 
        }
        yield break;
    }
}
