/*
 * Binds one digit image and button to the lock panel: a click calls the panel's ClickItem with
 * this item's index, and SetImage swaps the sprite at native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game3_EZJZW_Item_TW : MonoBehaviour
{
    public Image img_Num;
    public Button btn_Click;

    private Game3_EZJZW_Control_TW control;
    private int index;

    public void InitItem(Game3_EZJZW_Control_TW _control, int itemIdex, Sprite sp)
    {
        control = _control;
        index = itemIdex;
        img_Num.sprite = sp;
        img_Num.SetNativeSize();
        // Listeners are cleared first so repeated InitItem calls from GameAgain leave only one.
        btn_Click.onClick.RemoveAllListeners();
        btn_Click.onClick.AddListener(ClickItem);
    }

    public void SetImage(Sprite sp)
    {
        img_Num.sprite = sp;
        img_Num.SetNativeSize();
    }

    private void ClickItem()
    {
        control.ClickItem(index);
    }
}
