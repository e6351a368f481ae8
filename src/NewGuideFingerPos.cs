/// <summary>
/// 引导手指相对目标的位置
/// </summary>
public enum NewGuideFingerPos
{
    Top,
    Buttom,
    Left,
    Right,
}
