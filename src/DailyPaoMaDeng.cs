/*
 * Blinks between two objects: every changeTime seconds Update flips obj1 and sets obj2 to the
 * opposite, so one of them shows at a time; a missing object leaves isRun false and stops the
 * blinking.
 */
using UnityEngine;

public class DailyPaoMaDeng : MonoBehaviour
{
    public float changeTime = 0.5f;
    public GameObject obj1;
    public GameObject obj2;
    public bool isRun;
    float time;

    private void Awake()
    {
        // Starts with obj1 shown and obj2 hidden; the swaps alternate from there.
        HCUtils.Hide(obj2);
        HCUtils.Show(obj1);
        isRun = true;
        if (obj1 == null || obj2 == null)
        {
            isRun = false;
        }
    }

    private void Update()
    {
        if (isRun)
        {
            if (time >= changeTime)
            {
                // The timer resets to 0 rather than subtracting changeTime, so the overshoot from
                // a long frame is dropped.
                time = 0;
                obj1.SetActive(!obj1.activeSelf);
                obj2.SetActive(!obj1.activeSelf);
            }
            time += Time.deltaTime;
        }
    }
}
