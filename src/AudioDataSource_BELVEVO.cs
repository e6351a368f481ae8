/*
 * Extends AudioDataSource with six clip fields that Unity serializes, so each can be assigned in
 * the editor.
 */
using UnityEngine;

public class AudioDataSource_BELVEVO : AudioDataSource
{
	public AudioClip Audio_BianZhong1_BELVEVO;

	public AudioClip Audio_BianZhong2_BELVEVO;

	public AudioClip Audio_BianZhong3_BELVEVO;

	public AudioClip Audio_BianZhong4_BELVEVO;

	public AudioClip Audio_BianZhong5_BELVEVO;

	public AudioClip Audio_BianZhong6_BELVEVO;
}
