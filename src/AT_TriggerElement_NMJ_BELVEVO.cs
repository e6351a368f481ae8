/*
 * Hides mianju, after the base chat setup, whenever the chat is initialised without an explicit
 * string.
 */
using UnityEngine;

public class AT_TriggerElement_NMJ_BELVEVO : AT_TriggerElement
{
	public override void Init_Chat(bool setChatstr = false, string _chatStr = "")
	{
		base.Init_Chat(setChatstr, _chatStr);
		if (!setChatstr)
		{
			HCUtils.Hide(this.mianju);
		}
	}

	public GameObject mianju;
}
