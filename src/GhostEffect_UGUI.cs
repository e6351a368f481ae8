/*
 * Spawns fading copies of a UI image at a set interval after OpenAi is called, and returns each
 * copy to a pool once it is fully transparent. Each frame, Update first runs DrawGhost, which
 * takes a pooled GhostEffectModel, places it at img_Trans with the same scale and sets it up with
 * the stored sprite, colour and size. It then runs Fade, which lowers the alpha of every live
 * copy. EndAni stops spawning and ends every live copy at once.
 */
using System.Collections.Generic;
using UnityEngine;

//UI残影效果
public class GhostEffect_UGUI : MonoBehaviour
{
    [UnityEngine.HeaderAttribute("是否开启残影效果")]
    public bool openGhoseEffect;

    /// <summary>
    /// 显示残影的持续时间
    /// </summary>
    [UnityEngine.HeaderAttribute("显示残影的持续时间")]
    public float durationTime = 0;

    /// <summary>
    /// 生成残影与残影之间的时间间隔
    /// </summary>
    [UnityEngine.HeaderAttribute("生成残影与残影之间的时间间隔")]
    public float spawnTimeval;

    public Transform trans_Parent;

    private Sprite sprite_Ghost;

    //残影图片位置一样 现阶段只处理一个图片
    public Transform img_Trans;

    /// <summary>
    /// 残影存活列表
    /// </summary>
    List<GhostEffectModel> ghostList = new List<GhostEffectModel>();

    /// <summary>
    /// Builds up deltaTime between spawns; it is reset to zero on the spawn frame, and that frame's
    /// time is not added.
    /// </summary>
    private float spawnTimer = 0;

    /// <summary>
    /// 残影颜色
    /// </summary>
    [UnityEngine.HeaderAttribute("残影颜色")]
    public Color ghostColor;


    /// <summary>
    /// 设置一个残影大小
    /// </summary>
    private Vector2 startSize;

    //结束残影--可以在任意情况下结束残影
    public void EndAni() {
        // Clearing the flag stops Update from doing anything; each live copy's End is called and
        // the list is emptied.
        openGhoseEffect = false;
        for (int i = 0; i < ghostList.Count; i++) {
            ghostList[i].End();
        }
        ghostList.Clear();
    }

    //开启残影
    public void OpenAi(Sprite sprite,Vector2 _startSize) {
        // The sprite and size stored here are used for every copy spawned until OpenAi is called
        // again; spawnTimer is not reset, so the first spawn can happen on the next frame.
        startSize = _startSize;
        sprite_Ghost = sprite;
        openGhoseEffect = true;
    }

    private void Update() {
        if (!openGhoseEffect)
            return;
        DrawGhost();
        Fade();
    }

    /// <summary>绘制残影</summary>
    private void DrawGhost() {
        // With spawnTimeval at 0 the check passes on every frame, so one copy is spawned per
        // frame.
        if (spawnTimer >= spawnTimeval) {
            spawnTimer = 0;
            GhostEffectModel _ghostModel = MonoSingleton<PoolManager>.Instance.ghostModel.Get<GhostEffectModel>(trans_Parent);
            ghostList.Add(_ghostModel);
            _ghostModel.transform.position = img_Trans.position;
            _ghostModel.transform.localScale = img_Trans.localScale;
            _ghostModel.InitGhost(ghostColor, sprite_Ghost, startSize);
        } else {
            spawnTimer += Time.deltaTime;
        }
    }


    /// <summary>淡化残影的函数</summary>
    private void Fade() {
        for (int i = 0; i < ghostList.Count; i++) {
            UnityEngine.UI.Image _ghostRender = ghostList[i].img_Content;
            // A copy is handed back to the pool on the first Fade pass after its alpha has reached
            // zero or below.
            if (_ghostRender.color.a <= 0) {
                GhostEffectModel temp = ghostList[i];
                ghostList.Remove(temp);
                temp.InPool(0);
                continue;
            }
            // Alpha falls by ghostColor.a over durationTime seconds; for example, alpha 0.6 and
            // durationTime 0.3 give a rate of 2 per second, so a copy that starts at 0.6 reaches
            // zero after 0.3 s.
            float _deltaAlpha = ghostColor.a / durationTime;
            Color _tempColor = _ghostRender.color;
            _tempColor.a -= _deltaAlpha * Time.deltaTime;
            _ghostRender.color = _tempColor;
        }
    }

    
}
