//成就：藏香大地
using UnityEngine;

/// <summary>
/// Shows or hides next_btn through HCUtils when asked.
/// </summary>
public class Game1_Pointer_ZX_LS : MonoBehaviour
{
    public Transform next_btn;
    public void ShowButton()
    {
        HCUtils.Show(next_btn);
    }
    public void HideButton()
    {
        HCUtils.Hide(next_btn);
    }
}
