/*
 * Runs a two-button rotation puzzle in which each click turns its button 30 degrees clockwise. The
 * puzzle is solved when the sz button has turned 8 steps modulo 12 and the fz button 0 steps
 * modulo 12. The window then closes and SprayWater is called on the linked task.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TC_Game4_THYW_BELVEVO : BaseGamePanel
{
    public Button sz_Btn;
    public Button fz_Btn;
    public AT_IssueTask_THYW_BELVEVO aT_IssueTask_THYW_BELVEVO;
    Vector3 szMoveEndPos,fzMoveEndPos;
    Vector3 AddAngle;

    /// <summary>
    /// Step counts since rotation zero; only their value modulo 12 matters, since twelve 30-degree
    /// steps make a full turn.
    /// </summary>
    int szCount,fzCount;
    void Start()
    {
        sz_Btn.onClick.AddListener(ClickSZ);
        fz_Btn.onClick.AddListener(ClickFZ);
        szMoveEndPos = sz_Btn.transform.localRotation.eulerAngles;
        fzMoveEndPos = fz_Btn.transform.localRotation.eulerAngles;
        AddAngle = new Vector3(0,0,-30f);
        RandStartPos();
    }

    public void RandStartPos()
    {
        int szCount = Random.Range(0,12);
        int fzCount = Random.Range(0,12);
        // Random.Range with ints excludes 12, so each start is 0..11. Moving an sz start of 8 to 9
        // means the sz button never begins on its target, so a first call never starts solved.
        if(szCount == 8)szCount = 9;
        this.szCount += szCount;
        this.fzCount += fzCount;

        Debug.Log("time" + this.szCount + "fe" + this.fzCount);

        szMoveEndPos += AddAngle*szCount;
        fzMoveEndPos += AddAngle*fzCount;

        szMoveEndPos.z %= 360;
        fzMoveEndPos.z %= 360;

        sz_Btn.transform.DOLocalRotate(szMoveEndPos,0);
        fz_Btn.transform.DOLocalRotate(fzMoveEndPos,0);
    }

    void ClickSZ()
    {
        szCount += 1;
        ChangeBtnState(false);
        szMoveEndPos += AddAngle;
        // A full turn resets the target to zero so the angle does not keep growing. DOKill then
        // stops any unfinished turn before the new one starts.
        if(szMoveEndPos.z%360 == 0)szMoveEndPos = Vector3.zero;
        sz_Btn.transform.DOKill();
        sz_Btn.transform.DOLocalRotate(szMoveEndPos,1).OnComplete(()=>
        {
            ChangeBtnState(true);
            IsGameOver();
        });
    }

    void ClickFZ()
    {
        fzCount += 1;
        ChangeBtnState(false);
        fzMoveEndPos += AddAngle;
        if(fzMoveEndPos.z%360 == 0)fzMoveEndPos = Vector3.zero;
        fz_Btn.transform.DOKill();
        fz_Btn.transform.DOLocalRotate(fzMoveEndPos,1).OnComplete(()=>
        {
            ChangeBtnState(true);
            IsGameOver();
        });
    }

    void ChangeBtnState(bool isTrue)
    {
    }

    void IsGameOver()
    {
        Debug.Log(szCount + "shi....fen" + fzCount);
        // For example, an sz start of 3 needs 5 more sz clicks (3 + 5 = 8), and an fz start of 4
        // needs 8 (4 + 8 = 12).
        if(szCount%12 == 8 && fzCount%12 == 0)
        {
            CloseWindow();
            aT_IssueTask_THYW_BELVEVO.SprayWater();
        }
    }
}
