/*
 * Holds the two sound clips added to the shared audio source.
 */
using UnityEngine;

public class AudioDataSource_HGSPB : AudioDataSource
{
    #region HG_SPB
    public AudioClip Audio_QingWaJiao_HGSPB;
    public AudioClip Audio_ShuiHua_HGSPB;
    #endregion
}
