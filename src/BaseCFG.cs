/*
 * Gives every config section a copy method that round-trips the object through JsonUtility as its
 * runtime type.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseCFG
{
    public virtual T Clone<T>() where T:class
    {
        string json = JsonUtility.ToJson(this);
        return JsonUtility.FromJson(json, GetType()) as T;
    }
}
