/// <summary>
/// 观看广告的原因
/// </summary>
public enum NPCADTpyes
{
    AddPS
}
