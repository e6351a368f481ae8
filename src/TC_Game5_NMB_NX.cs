/*
 * Round-based panel. On the first open the round text slides in, and 0.3 s later Update starts the
 * rounds. Every 6 s it moves NMW to the next pos point. From the second round on, it slides the
 * previous round number out and the new one in, for five rounds. Other buttons set the stick bang
 * to a big or small pose and move Sun left or right among three pos_Sun points, starting at the
 * middle one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game5_NMB_NX : BaseGamePanel
{
    
    [Space (20)] public Transform[] pos;
    public ChatElement NMW;

    public Transform Sun;
    public Transform[] pos_Sun;
    public Transform bang;

    public Image[] fourButtonImage;

    [Header("回合字")] public Transform huiheText;
    public Transform[] nums;

    private float timer;
    private int index;

    private bool isStartGame;

    private bool isOnlyOne = true;

    private void Update()
    {
        // On the first pass NMW is placed at pos[0] and index advances at once. Later passes
        // advance only when the 0.3 s number tween ends. For example, at index 4 NMW goes to
        // pos[4], nums[3] leaves, nums[4] enters, and index becomes 5, which ends the rounds.
        if (index < 5 && isStartGame)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                return;
            }
            else
                timer = 6;


            NMW.transform.position = pos[index].position;

            if (index > 0)
            {
                nums[index - 1].DOLocalMoveY(230f, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    HCUtils.Hide(nums[index - 1]);
                    index++;
                });
                HCUtils.Show(nums[index]);
                nums[index].DOLocalMoveY(340f, 0.3f).SetEase(Ease.Linear);
            }
            else
            {
                index++;
            }
        }
    }

    /// <summary>
    /// Index into pos_Sun, kept within 0 to 2 by Z_ToLeft and Z_ToRight.
    /// </summary>
    private int currentPosIndex = 1;

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);

        if (isOnlyOne)
        {
            isOnlyOne = false;
            
            HCUtils.TimeTween(0.36f, null, () =>
            {
                huiheText.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    HCUtils.TimeTween(0.3f, null, () =>
                    {
                        isStartGame = true;
                    });
                });
            });
        }
    }


    public void Z_ToBig()
    {
        bang.transform.localPosition = new Vector3(4.62f, 1.79f, 0F);
        bang.transform.localScale = Vector3.one * 1.8f;
        isBig = true;
    }

    public void Z_ToSamll()
    {
        bang.transform.localPosition = new Vector3(2.78f, 0.91f, 0F);
        bang.transform.localScale = Vector3.one * 1f;
        isBig = false;
    }

    public void Z_ToLeft()
    {
        if (currentPosIndex > 0)
        {
            currentPosIndex--;
            Sun.position = pos_Sun[currentPosIndex].position;
        }
    }

    public void Z_ToRight()
    {
        if (currentPosIndex < 2)
        {
            currentPosIndex++;
            Sun.position = pos_Sun[currentPosIndex].position;
        }
    }

    bool isBig = false;
}
