/*
 * Holds a piece's current index and sprite; SetImage also resets its scale to one.
 */
using UnityEngine;

public class AT_TaskItem_YLP_BELVEVO : AT_TaskItem
{
	public void SetImage(int newIndex, Sprite spr)
	{
		this.index = newIndex;
		this.ima.sprite = spr;
		base.transform.localScale = Vector3.one;
	}

	public int index;

	public SpriteRenderer ima;
}
