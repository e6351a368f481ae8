/*
 * Swaps each clicked person for a standing version. On level setup, if achievement 6 is already
 * complete, every element is hidden and replaced by its standing figure with an empty chat.
 */
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using UnityEngine.UI;

public class AT_IssueTask_NGG_LJS : AT_IssueTask
{
    [Space(20)]
    public GameObject[] fourPersons_stand;
    void Start()
    {
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[6])
            {
                // The loop runs over ATelements, so fourPersons_stand must be at least that long.
                for (int i = 0; i < ATelements.Count; i++)
                {
                    HCUtils.Hide(ATelements[i].gameObject);
                    HCUtils.Show(fourPersons_stand[i]);
                    fourPersons_stand[i].GetComponent<ChatElement>().Init_Chat(false,"");
                }
            }
        });
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        // The standing figure appears after a 0.3 second delay.
        HCUtils.TimeTween(0.3f, null, () =>
        {
            HCUtils.Show(fourPersons_stand[clickItemIndex]);
            fourPersons_stand[clickItemIndex].GetComponent<ChatElement>().Init_Chat(false, "");
        });
    }
}
