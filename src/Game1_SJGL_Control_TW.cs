/*
 * Game panel that makes its scene items clickable only while isGameOver is false, and that refuses
 * to close while isCanCLose is false.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// GameTC1 场景：任务接取后场景内物品才可点击；任务结束(isGameOver)后不再可点，完成后领奖前不能关闭(isCanCLose)
/// </summary>
public class Game1_SJGL_Control_TW : BaseGamePanel
{
    public List<ElementContent> items = new List<ElementContent>();

    [UnityEngine.HideInInspector]
    public bool isGameOver = true;
    [UnityEngine.HideInInspector]
    public bool isCanCLose = true;

    public void SetItemClickState(bool state)
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetClickState(state);
        }
    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        // Applied after the base opens the window, so each reopening reflects the current
        // isGameOver.
        SetItemClickState(!isGameOver);
    }

    public override void CloseWindow()
    {
        if (!isCanCLose) return;
        base.CloseWindow();
    }
}
