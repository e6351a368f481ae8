/*
 * Shows a reward popup: OpenWindow fills the icon, title and count, plays a sound, reveals the
 * panel and its mask, and starts the particle effect; the close button, wired once in Awake, hides
 * the panel and mask again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyGetShowTC : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public ParticleSystem par;
    public Button btn_Close;
    public Image img_Icon;
    public Text txt_Title;
    public Text txt_Count;
    public void OpenWindow(Sprite sp_Icon, string title, string count)
    {
        img_Icon.sprite = sp_Icon;
        txt_Title.text = title;
        txt_Count.text = count;
        Singleton<AudioSourceManager>.Instance.PlayAudioGoldBaokai();
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        par.Play();
    }

    private void Awake()
    {
        btn_Close.onClick.AddListener(CloseWindow);
    }
    void CloseWindow()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }
}
