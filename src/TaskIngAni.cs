/*
 * Animates an in-progress label by cycling a UI Text through four strings that end in zero to
 * three dots. A DOTween integer tween runs the index from 0 to 3 over two seconds. The tween
 * pauses when the object is disabled, resumes when it is enabled, and is killed on destroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TaskIngAni : MonoBehaviour
{
    private string[] infos = { "任务中" , "任务中." ,"任务中..","任务中..."};
    Text txt;
    Tween uvTween;

    int nowFrame;
    int endFrame;

    private void Awake() {
        txt = GetComponent<Text>();
    }

    private void Start() {
        txt.text = infos[0];
        nowFrame = 0;
        endFrame = infos.Length - 1;

        PlayUv();
    }

    public void PlayUv(TweenCallback amCallBack = null) {
        if (uvTween != null) {
            uvTween.Kill();
        }
        nowFrame = 0;
        // SetLoops(-1) repeats the tween without end, so the index restarts from 0 every two
        // seconds.
        uvTween = DOTween.To(() => nowFrame, (value) => nowFrame = value, endFrame, 2f).OnUpdate(() => { 
            txt.text = infos[nowFrame];
        }).SetLoops(-1).OnComplete(()=> {
            if(amCallBack!= null) {
                amCallBack();
            }
            txt.text = infos[endFrame];
            });
    }


    private void Pause() {
        if (uvTween != null) {
            uvTween.Pause();
        }
    }

    private void Play() {
        if (uvTween != null) {
            uvTween.Play();
        }
    }

    /// <summary>
    /// On the first activation this runs before Start, when uvTween is still null, so playback
    /// actually begins in Start.
    /// </summary>
    private void OnEnable() {
        Play();
    }

    private void OnDisable() {
        Pause();
    }

    private void OnDestroy() {
        if (uvTween != null) {
            uvTween.Kill();
        }
    }
}
