/// <summary>
/// 资源更新进度界面
/// </summary>
public interface IUpdater
{
    void OnStart();
    void OnMessage(string msg);
    /// <summary>
    /// The range of progress is chosen by the caller; nothing here fixes it.
    /// </summary>
    void OnProgress(float progress);
    void OnVersion(string ver);
    void OnClear();
}
