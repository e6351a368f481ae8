using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 本地存档文件：以键值对保存字符串，写入 Application.persistentDataPath 下的一个文件。
/// 修改先留在内存中，SaveFile 时才写入磁盘。
/// </summary>
public class UserFileData
{
    [Serializable]
    private class FileContent
    {
        public List<string> keys = new List<string>();
        public List<string> values = new List<string>();
    }

    private static UserFileData instance;
    private readonly string filePath;
    private FileContent content;

    public static UserFileData GetInstance()
    {
        if (instance == null)
        {
            instance = new UserFileData();
        }
        return instance;
    }

    private UserFileData()
    {
        filePath = Path.Combine(Application.persistentDataPath, "UserFileData.json");
        content = new FileContent();
        if (File.Exists(filePath))
        {
            try
            {
                content = JsonUtility.FromJson<FileContent>(File.ReadAllText(filePath));
            }
            catch (Exception e)
            {
                // 文件损坏时从空存档开始
                Debug.LogError("存档文件读取失败：" + e.Message);
            }
        }
    }

    public string GetStringForKey(string key, string defaultValue)
    {
        int index = content.keys.IndexOf(key);
        return index < 0 ? defaultValue : content.values[index];
    }

    public void SetStringForKey(string key, string value)
    {
        int index = content.keys.IndexOf(key);
        if (index < 0)
        {
            content.keys.Add(key);
            content.values.Add(value);
        }
        else
        {
            content.values[index] = value;
        }
    }

    public void SaveFile()
    {
        File.WriteAllText(filePath, JsonUtility.ToJson(content));
    }

    public List<string> GetAllKey()
    {
        return new List<string>(content.keys);
    }

    public void DeleteFile()
    {
        content = new FileContent();
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
    }
}
