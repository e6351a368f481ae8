/*
 * Holds one guide's ordered steps and a cursor into them; the manager rewinds it with Init, reads
 * the current step and advances with MoveNext.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewGuideNav : MonoBehaviour {
	#region 属性

	public string navName = "";
	public int navId = -1;
	[InspectorLabelChange("Apply",true)]
	public bool isApplay;
	[InspectorLabelChange("插入ID", true)]
	public int inSertNavID = -1;
	[InspectorLabelChange("删除ID", true)]
	public int deleteNavID = -1;
	public List<NewGuideNavData> navDataList = new List<NewGuideNavData>();

	#endregion

	#region functions

	int nowDataIndex = 0;
	public void Init()
	{
		nowDataIndex = 0;
	}

	public NewGuideNavData GetNavData()
	{
		return navDataList [nowDataIndex];
	}

	public int GetNavaDataIndex()
	{
		return nowDataIndex;
	}

	/// <summary>
	/// 获取下一个数据
	/// </summary>
	/// <returns></returns>
	public bool MoveNext()
	{
		// With 3 steps, index 2 is last: 2 + 1 < 3 fails, so the cursor stays and false is
		// returned.
		if (nowDataIndex + 1 < navDataList.Count)
		{
			nowDataIndex++;
			return true;
		}
		return false;
	}
	#endregion
}
