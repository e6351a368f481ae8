/*
 * Lets other tasks show one of its achievement elements by index.
 */
using UnityEngine;

public class AT_IssueTask_LS_HGSPB : AT_IssueTask
{
    public void ShowItem(int idx)
    {
        HCUtils.Show(ATelements[idx].transform);
    }
}
