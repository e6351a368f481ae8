/*
 * Adds one more assignable audio clip to the shared audio data source.
 */
using UnityEngine;

public class AudioDataSource_EMS : AudioDataSource
{
    public AudioClip Foguang_Show_EMS;
}
