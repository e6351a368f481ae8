/// <summary>
/// 对话框相对说话者的偏移方向
/// </summary>
public enum ChatOffset
{
    mid,
    left,
    right,
}
