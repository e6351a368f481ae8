using UnityEngine;

public class ClickOpenWindow : MonoBehaviour
{
    GameObject window;
    ElementContent elementContent;

    private void Start()
    {
        // Child index 1 must be the window object.
        window = transform.GetChild(1).gameObject;
        elementContent = GetComponent<ElementContent>();
        elementContent.AddL_ClickAction(() =>
        {
            ClickToOpenWindow();
        });
    }

    private void ClickToOpenWindow()
    {
        // Clicking turns off the click box and shows the window if it is closed.
        elementContent.SetBoxState(false);
        if (!window.activeSelf)
            HCUtils.Show(window);
    }
}
