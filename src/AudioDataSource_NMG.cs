/*
 * Extends AudioDataSource with seven clip fields; three of them share their names with the strings
 * the wolf task passes to PlayLevelAudio.
 */
using UnityEngine;

public class AudioDataSource_NMG: AudioDataSource
{
    public AudioClip Audio_ClickMGD_NMG;

    public AudioClip Audio_DianHuo_NMG;

    public AudioClip Audio_GouJiao_NMG;

    public AudioClip Audio_HuaSha_NMG;

    public AudioClip Audio_KaoYu_NMG;

    public AudioClip Audio_LangJiao_NMG;

    public AudioClip Audio_YangJiao_NMG;
}
