/*
 * Lazy singleton for plain classes, plus a class attribute carrying a hierarchy path string.
 * Instance builds T with new() on first read and returns that same object afterwards.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class)]
public class SingletonPath : Attribute
{
    /// <summary>
    /// Only stores the path, which is exposed read-only.
    /// </summary>
    public SingletonPath(string pathInHierarchy)
    {
        mPathInHierarchy = pathInHierarchy;
    }

    private string mPathInHierarchy;
    public string PathInHierarchy => mPathInHierarchy;
}

public class Singleton<T> where T : new()
{
    private static T m_Instance;
    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new T();
            }

            return m_Instance;
        }
    }

    public Singleton()
    {
    }
}
