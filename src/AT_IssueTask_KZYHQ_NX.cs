/*
 * Runs a seating puzzle. The player selects one of six items, which is enlarged by 1.3 while
 * selected, then clicks a desk; this collects the item, locks the desk and shows the object for
 * that desk and item pair. After six placements the arrangement is correct only if desk k holds
 * item k. Success opens a window whose callback completes the task; failure opens a window that
 * calls TaskManualFail. A separate element opens game panel 2, and the panel's close object is
 * hidden on completion and shown again by TaskGot.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class AT_IssueTask_KZYHQ_NX : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;

    public TC_Game2_KZYHQ_NX tC_Game2_KZYHQ_NX;

    public ChatElement chatElement;

    public GameObject[] ATItemObj_Down;

    public Image[] desks;

    /// <summary>
    /// Row is the desk index and column the item index, filled row-major from ATItemObj_Down. For
    /// example, desk 2 with item 4 uses entry 2*6+4 = 16, so 36 entries are needed.
    /// </summary>
    GameObject[,] _ATItemObj_Down = new GameObject[6,6];

    /// <summary>
    /// Marks the currently enlarged item. Selecting a new item clears the previous one, so at most
    /// one is true at a time.
    /// </summary>
    bool[] isSelect = new bool[6];

    /// <summary>
    /// Stays -1 until the first item is selected, and desk clicks are ignored until then.
    /// </summary>
    int lastClickIndex = -1;

    /// <summary>
    /// Item index placed on each desk, compared with the desk index after six placements.
    /// </summary>
    int[] checkIndex = new int[6];

    int clickCount;

    private void Start()
    {
        elementContent.AddL_ClickAction(() => 
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                _ATItemObj_Down[i, j] = ATItemObj_Down[i * 6 + j];
            }
        }
        for (int i = 0; i < desks.Length;i++)
        {
            desks[i].raycastTarget = true;
        }
        // The intro line is set and played one second after setup.
        HCUtils.TimeTween(1f, null, () =>
        {
            chatElement.Init_Chat(1, true, "这些都是我好不容易请来的名人，给我的客栈增加名气的，但是他们互相有禁忌，你去帮忙安排一下位置吧！");
            chatElement.ClickChat();
        });
    }

    /// <summary>
    /// Selecting a new item shrinks the previous selection back, since dividing by 1.3 undoes the
    /// enlargement, and enlarges the new one. Clicking the already-selected item changes nothing.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        ATelements[clickItemIndex].ClickChat();
        if (lastClickIndex != -1)
        {
            if (isSelect[lastClickIndex] && lastClickIndex != clickItemIndex)
            {
                isSelect[lastClickIndex] = false;
                ATelements[lastClickIndex].transform.localScale /= 1.3f;
            }
        }
        if (!isSelect[clickItemIndex])
        {
            isSelect[clickItemIndex] = true;
            ATelements[clickItemIndex].transform.localScale *= 1.3f;
            lastClickIndex = clickItemIndex;
        }
    }

    /// <summary>
    /// Places an item only while the last selected item is still selected. Placing clears that
    /// selection, so the same item cannot be placed twice.
    /// </summary>
    public void Z_ClickDesk(int index)
    {
        if (lastClickIndex == -1)
        {
            return;
        }
        if (isSelect[lastClickIndex])
        {
            clickCount++;
            checkIndex[index] = lastClickIndex;
            isSelect[lastClickIndex] = false;
            ATelements[lastClickIndex].transform.localScale /= 1.3f;

            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
            ATelements[lastClickIndex].ElementContent.SetBoxState(false);
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
            ATelements[lastClickIndex].TaskMoveUp(Vector3.zero, false, null);

            if (isEleShowEffect)
            {
                ATelements[lastClickIndex].ShowEffect();
            }

            // Turning off raycasts stops this desk from being clicked again.
            desks[index].raycastTarget = false;

            HCUtils.Show(_ATItemObj_Down[index,lastClickIndex]);
        }

        // Checked on every desk click. Each used desk stops taking raycasts, so six placements
        // fill all six desks.
        if (clickCount == 6)
        {
            if (checkIndex[0] == 0 && checkIndex[1] == 1 && checkIndex[2] == 2 &&
                checkIndex[3] == 3 && checkIndex[4] == 4 && checkIndex[5] == 5)
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    CompleteTask(Vector3.zero);
                }, achievementID);
            }
            else
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail, "仔细观察每个客人的要求哦",achievementID);
            }
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        HCUtils.Hide(tC_Game2_KZYHQ_NX.obj_Close);
        chatElement.Init_Chat(0, true, "谢谢你~");
    }

    public override void TaskGot()
    {
        base.TaskGot();
        HCUtils.Show(tC_Game2_KZYHQ_NX.obj_Close);
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        chatElement.Init_Chat(0, true, "谢谢你~");
    }
}
