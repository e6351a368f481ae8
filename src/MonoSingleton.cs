/*
 * The first object of T to run Awake becomes Instance; any later one only logs an error and stays
 * alive. Overrides of Awake must call base.Awake.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    protected static T instance = null;

    public static T Instance
    {
        get { return instance; }
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = (T)this;
        }
        else
        {
            Debug.LogError("Get a second instance of this class" + this.GetType());
        }
    }
}
