/*
 * Plays a click sound, swaps between the closed and open door objects, and opens game panel
 * openIndex, except on the first click for index 4.
 */
using UnityEngine;

public class AT_ClickDoor13_BELVEVO : MonoBehaviour
{
    public GameObject door;
    public GameObject closeDoor;
    public int openIndex;
    private int count;

    public void ClickDoor()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        // For openIndex 4, the first click (count 0) only swaps the doors for good, and every
        // later click opens panel 4 with no swap.
        if (openIndex == 4 && count == 0)
        {
            count++;
            HCUtils.Hide(closeDoor);
            HCUtils.Show(door);
        }
        else
        {
            if (openIndex != 4)
            {
                // Other indexes get a 1-second TimeTween with one delegate that opens the door and
                // one that closes it again.
                HCUtils.TimeTween(1f, delegate
                {
                    HCUtils.Hide(closeDoor);
                    HCUtils.Show(door);
                }, delegate
                {
                    HCUtils.Show(closeDoor);
                    HCUtils.Hide(door);
                });
            }
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(openIndex);
        }
    }
}
