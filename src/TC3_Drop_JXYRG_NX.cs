/*
 * Moves one food drop down while the panel's continueGame flag is set and checks whether the
 * skewer catches it. Clicking the drop moves the skewer horizontally to it. A catch needs the
 * skewer's x within 0.1 of the drop and the drop's local y between -530 and -430. Type 0 adds a
 * skewer piece through ShowYangRouGan. Any other type stops the game and opens a failure window,
 * which closes the panel and fails the task. isOnlyOne allows one catch per spawn, and the drop
 * manager sets it again when it respawns the drop.
 */
using UnityEngine;
using UnityEngine.UI;

public class TC3_Drop_JXYRG_NX : MonoBehaviour
{
    public float speed = 10f;
    public int foodType = -1;
    
    [HideInInspector]
    public bool isOnlyOne = true;

    private TC3_DropMgr_JXYRG_NX tC3_DropMgr_JXYRG_NX;
    private Button button;

    private void Start()
    {
        tC3_DropMgr_JXYRG_NX = transform.parent.GetComponent<TC3_DropMgr_JXYRG_NX>();

        button = GetComponent<Button>();
        button.onClick.AddListener(ClickFood);
    }

    private void FixedUpdate()
    {
        if (tC3_DropMgr_JXYRG_NX.tC_Game3_JXYRG_NX.continueGame)
        {
            Drop();
        }
    }

    void Drop()
    {
        // Below local y -730 the drop is hidden and moved back to its parent's origin.
        if (transform.localPosition.y > -730)
        {
            transform.Translate(Vector2.down * Time.fixedDeltaTime * speed);
        }
        else
        {
            HCUtils.Hide(transform);
            transform.localPosition = Vector3.zero;
        }

        // Example: a drop at local y -480 directly under the skewer counts as caught; at y -400 it
        // is still too high.
        if (Mathf.Abs(tC3_DropMgr_JXYRG_NX.tC_Game3_JXYRG_NX.qianzi.position.x - transform.position.x) < 0.1f &&
            transform.localPosition.y < -430 && transform.localPosition.y > -530 &&
            isOnlyOne)
        {
            isOnlyOne = false;
            HCUtils.Hide(transform);
            transform.localPosition = Vector3.zero;

            if (foodType == 0)
            {
                tC3_DropMgr_JXYRG_NX.tC_Game3_JXYRG_NX.ShowYangRouGan();
            }
            else
            {
                tC3_DropMgr_JXYRG_NX.tC_Game3_JXYRG_NX.continueGame = false;
                Debug.Log("失败-------------------------");
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                {
                    tC3_DropMgr_JXYRG_NX.tC_Game3_JXYRG_NX.CloseWindow();
                    tC3_DropMgr_JXYRG_NX.tC_Game3_JXYRG_NX.aT_IssueTask_JXYRG_NX.TaskManualFail();
                }, "只串羊肉！", tC3_DropMgr_JXYRG_NX.tC_Game3_JXYRG_NX.aT_IssueTask_JXYRG_NX.achievementID);
            }
        }
    }

    void ClickFood()
    {
        if (tC3_DropMgr_JXYRG_NX.tC_Game3_JXYRG_NX.continueGame)
        {
            // Only x follows the drop; y is kept, and z is set to 0.
            tC3_DropMgr_JXYRG_NX.tC_Game3_JXYRG_NX.qianzi.transform.position =
                new Vector3(transform.position.x, tC3_DropMgr_JXYRG_NX.tC_Game3_JXYRG_NX.qianzi.transform.position.y,
                    0f);
        }
    }
}
