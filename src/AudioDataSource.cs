/*
 * Holds AudioClip fields and indexes them by field name. Init uses reflection to add each non-null
 * AudioClip field to clipDic under its field name. GetClip looks clips up by that name, logging an
 * error and returning null for unknown names. Init has to run before GetClip can find anything.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 标记适用场景：发布员
/// 音频数据类，可以存储这一类音频相关信息，并便于索引
/// </summary>
public class AudioDataSource : MonoBehaviour
{
    #region 数据存储

    [InspectorAddTileAndStyle("音乐 关卡背景")]
    public AudioClip clip_bg;
    #endregion


    #region 数据相关方法
    /// <summary>
    /// 用于获取所有标记为AudioClip类型的变量，并存储到clipDic中
    /// 挂载物体是让这个挂载物体带有AudioDataSource脚本就行，如果想手动添加请按需求来
    /// </summary>
    public virtual void Init()
    {
        // GetType gives the runtime type, so public clips declared in subclasses are included.
        // GetFields without arguments returns only public fields, so private or protected clips
        // are skipped.
        System.Reflection.FieldInfo[] fields = this.gameObject.GetComponent<AudioDataSource>().GetType().GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            if (fields[i].FieldType == typeof(AudioClip))//获取的所有变量中类型为AudioClip的变量
            {
                AudioClip _clip = (AudioClip)fields[i].GetValue(this);
                // Unassigned fields are left out, so asking for them logs the not-found error.
                if (_clip != null)//不应该为空
                {
                    //将变量名称和值赋予到clipDic中
                    clipDic.Add(fields[i].Name, _clip);
                }
            }
        }
    }



    /// <summary>
    /// 用于根据标记使用的变量名称即字典的key值获取对应的音效
    /// </summary>
    /// <param name="clipName">字典key值</param>
    public AudioClip GetClip(string clipName)
    {
        // For example, GetClip("clip_bg") returns the background clip if it was assigned when Init
        // ran.
        if (clipDic.ContainsKey(clipName))
        {
            AudioClip _clip = clipDic[clipName];
            if (_clip == null)
                _clip = null;//避免可能出现：类型AudioCLip下的变量还是为空的情况
            return _clip;//返回可能为空的音频片段
        }
        else
        {
            Debug.LogError("没有找到对应音效 name：" + clipName);
            return null;
        }
    }

    /// <summary>
    /// 存放从AudioSouce中获取的所有数据，不需要在外部调用
    /// </summary>
    protected Dictionary<string, AudioClip> clipDic = new Dictionary<string, AudioClip>();
    #endregion
}
