/*
 * Runs a timed drilling minigame: bigCircle, smallCircle and zhuzi spin each frame while a
 * countdown from 25 ticks once a second. Each button click raises its direction's node and count.
 * After every click the counts, read cyclically, are compared with correctOrder. A match stops the
 * timer and the spin, turns smallCircle and zhuzi, moves the drills into the holes, completes the
 * task and closes the panel. Reaching zero instead opens a failure window leading to a retry or to
 * failing the task, and a watched ad can set the answer directly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game1_CiZuan_BELVEVO : BaseGamePanel
{
    private bool isActive;
    private float finishTime = 25;
    private bool isRote;
    public Text textTime;
    public Transform bigCircle;
    public Transform smallCircle;
    public Transform zhuzi;
    public Button[] btns;//按钮
    public Transform[] trans;//施加的力的节点
    public int[] count;//记录每个方向被点击的次数
    public int[] correctOrder;//正确的次序
    public AT_IssueTask_JZ_BELVEVO aT_IssueTask_JZ_BELVEVO;
    public Transform[] dong;//洞
    public Transform[] zuan;//钻
    public Button skip;
    private int startIndex = 0;
    void Start()
    {
        // Replaces any inspector values with one zeroed count per button; Click, Init and
        // isGameOver all index this array.
        count = new int[btns.Length];
        skip.onClick.AddListener(SeeAd);
    }

    /// <summary>
    /// 对应的按钮点击  依次传入0 1 2...
    /// </summary>
    /// <param name="index"></param>
    public void Click(int index)
    {
        //通过获取点击次数来进行钻头向上
        if (count[index] < 4)
        {
            // Each direction takes at most four clicks, and any click past that does nothing. Each
            // accepted click raises the node 0.25 along its own y.
            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
            count[index]++;
            trans[index].Translate(new Vector3(0, 0.25f, 0), Space.Self);
            // isGameOver runs after every click and, on success, itself stops the timer, the spin
            // and the buttons before the drill move is scheduled.
            if (isGameOver())
            {
                HCUtils.TimeTween(2, () => { MoveZuan(); }, () => { CloseWindow(); });
            }
        }
    }
    /// <summary>
    /// 对接表格
    /// </summary>
    public void Open_CiZuan()
    {
        Init();
    }

    private Quaternion endPos;
    private void Init()
    {
        // isActive keeps repeated calls from starting a second repeating timer; GameAgain clears
        // it first so a retry can rebuild.
        if (!isActive)
        {
            InvokeRepeating("ShowTime", 1, 1);
            finishTime = 25;
            isActive = !isActive;
            isRote = true;
            for (int i = 0; i < count.Length; i++)
            {
                count[i] = 0;
                trans[i].localPosition = Vector3.zero;
            }
        }
    }
    void Update()
    {
        if (isRote)
        {
            // Rotations are in degrees per frame, so spin speed follows the frame rate. endPos
            // keeps the big circle's last rotation after spinning stops.
            bigCircle.Rotate(Vector3.back * 1.0f);
            smallCircle.Rotate(Vector3.forward * 0.25f);
            zhuzi.Rotate(Vector3.forward * 0.25f);
            endPos = bigCircle.localRotation;
        }
    }
    private void ShowTime()
    {
        // The value is decremented before display, so the first tick shows 24. Values below 10 get
        // a leading zero, so 9 shows as "09".
        finishTime--;
        if (finishTime < 10)
        {
            textTime.text = "0" + finishTime.ToString(); ;
        }
        else
        {
            textTime.text = finishTime.ToString();
        }
        if (finishTime == 0)
        {
            isRote = false;
            CancelInvoke("ShowTime");
            // The failure window's callback opens the retry window, wiring GameAgain to retry and
            // CloseGame to fail the task.
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "再来试一试！手速要跟上哦~", aT_IssueTask_JZ_BELVEVO.achievementID);
            }, "这次没有成功，下次一定可以！", aT_IssueTask_JZ_BELVEVO.achievementID);
        }
    }
    private void GameAgain()
    {
        isActive = !isActive;
        Open_CiZuan();
    }

    private void CloseGame()
    {
        aT_IssueTask_JZ_BELVEVO.TaskManualFail();
        CloseWindow();
    }

    public override void CloseWindow()
    {
        if (obj_Close != null)
        {
            HCUtils.Hide(obj_Close);
        }
        // The panel shrinks with an InBack ease over 0.35 seconds. Only after that do the overlay
        // and panel hide, closeAc run, the first task element deactivate and the scene manager
        // close the panel.
        main.transform.DOScale(0, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
        {
            HCUtils.Hide(zhezhao);
            HCUtils.Hide(main);
            closeAc?.Invoke();
            aT_IssueTask_JZ_BELVEVO.ATelements[0].gameObject.SetActive(false);
            MonoSingleton<LevelSceneMananger>.Instance.CloseGamePanel();
        });
    }

    private void MoveZuan()
    {
        for (int i = 0; i < zuan.Length; i++)
        {
            zuan[i].DOLocalMove(dong[i].position, 2f);
            zuan[i].DOScale(dong[i].localScale, 2f);
        }
        // The task completes once, when the drills have moved in.
        HCUtils.TimeTween(2f, null, () => { aT_IssueTask_JZ_BELVEVO.CompleteTask(Vector3.zero); });
    }
    /// <summary>
    /// 判断是否完成游戏
    /// </summary>
    /// <returns></returns>
    private bool isGameOver()
    {
        // Only the first index whose count equals correctOrder[0] is tried as the start. Example:
        // counts {2,0,1,3} and correctOrder {1,3,2,0} start at index 2, then check 3, wrap to 0,
        // then check 1, and all four match.
        int index = FindStartIndex();
        if (index == -1)
        {
            Debug.Log("失败");
            return false;
        }
        //顺时针判断
        for (int i = 0; i < correctOrder.Length; i++)
        {
            if (count[index] == correctOrder[i])
            {
                if (index < count.Length - 1)
                {
                    index++;
                }
                else
                {
                    index = 0;
                }
            }
            else
            {
                Debug.Log("失败");
                return false;
            }
        }
        CancelInvoke("ShowTime");
        isRote = false;
        // A start index of 2 adds 135 degrees to a value taken from the big circle's final
        // rotation.
        Vector3 endEular = new Vector3(endPos.x, endPos.y, endPos.eulerAngles.magnitude + (startIndex + 1) * 45);
        Debug.Log("结束");
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = false;
        }
        smallCircle.DOLocalRotate(endEular, 0.5f, RotateMode.Fast).SetEase(Ease.InQuad);
        zhuzi.DOLocalRotate(endEular, 0.5f, RotateMode.Fast).SetEase(Ease.InQuad);

        return true;
    }

    public void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_JZ_BELVEVO.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }
    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            Skip();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }

    public void OnClickSkipButton()
    {
        SeeAd();
    }

    private void Skip()
    {
        HCUtils.Hide(skip.gameObject);
        for (int i = 0; i < correctOrder.Length; i++)
        {
            var temp = correctOrder[i];
            // Each count is set to its correctOrder value and each node is placed 0.26 per count,
            // so isGameOver starts at index 0 and succeeds.
            count[i] = 0;
            count[i] = temp;
            trans[i].localPosition = Vector3.zero;
            trans[i].Translate(new Vector3(0, 0.26f * temp, 0), Space.Self);
        }
        if (isGameOver())
        {
            HCUtils.TimeTween(2, () => { MoveZuan(); }, () => { CloseWindow(); });
        }
    }

    private int FindStartIndex()
    {
        for (int i = 0; i < count.Length; i++)
        {
            if (count[i] == correctOrder[0])
            {
                startIndex = i;
                return i;
            }
        }
        return -1;
    }
}
