/*
 * Audio asset type that adds one clip to the base set; its field name is the string
 * ChatElement_LSHY_Niu_TT passes to PlayLevelAudio.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AudioDataSource_TT", menuName = "MyTile/AudioDataSource/AudioDataSource_TT", order = 11)]
public class AudioDataSource_TT : AudioDataSource
{
    public AudioClip Audio_NiuJiao_TT;  //牛叫
}
