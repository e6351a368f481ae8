/*
 * Adds one assignable audio clip field to the shared audio data source.
 */
using UnityEngine;
public class AudioDataSource_FHGZ : AudioDataSource
{
    public AudioClip Audio_OpenDoor_FHGZ;
}
