/*
 * Carries the index the pairing task uses to match pieces and pick highlights.
 */
using UnityEngine;

public class AT_TaskItem_ZNBF_BELVEVO : AT_TaskItem
{
	public int index;
}
