using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 资源更新进度界面：开始界面的提示文字与滑动条
/// </summary>
public class UpdaterView : MonoBehaviour, IUpdater
{
    /// <summary>
    /// 提示文字
    /// </summary>
    public Text _text;
    /// <summary>
    /// 滑动条
    /// </summary>
    public Slider _slider;

    private void Awake()
    {
        FindObjectOfType<AssetUpdater>()._listener = this;
    }

    public void OnStart() { }

    public void OnMessage(string msg)
    {
        _text.text = msg;
    }

    public void OnProgress(float progress)
    {
        _slider.value = progress;
    }

    public void OnVersion(string ver) { }

    public void OnClear() { }
}
