/*
 * When a guide manager instance exists, calls Hide at start on this object's collect groups and on
 * the two object arrays, each set chosen by its own guide-progress flag in the local save.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class NewGuideCollectControl : MonoBehaviour {
	public GameObject[] obj_Hide;
	public GameObject[] obj_Hide2;
	void Start () {
		if (NewGuideMgr.instance!= null)
		{
			// Groups are hidden while the first flag is still false; the arrays are hidden once
			// their flags are true.
			if (!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst)
			{
				foreach (var item in GetComponent<CollectManangerNew>().groups)
				{
					item.gameObject.Hide ();
				}
			}
			
			if (MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHSecond)
			{
				for (int i = 0; i < obj_Hide.Length; i++)
				{
					obj_Hide [i].Hide ();
				}
			}
			if (MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird)
			{
				for (int i = 0; i < obj_Hide2.Length; i++)
				{
					obj_Hide2 [i].Hide ();
				}
			}
		}
    }
}
