/*
 * Indexes every NewGuideNav under this object by navId at Awake, for lookup by the guide manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewGuideData : MonoBehaviour {
	public void Awake()
	{
		NewGuideNav [] navs = transform.GetComponentsInChildren<NewGuideNav> ();
		for (int i = 0; i < navs.Length; i++) {
			// Dictionary.Add throws if two navs share a navId.
			NavDic.Add (navs [i].navId, navs [i]);
		}
	}
	/// <summary>
	/// 按照objNavId存储navId;
	/// </summary>
	public Dictionary<int, NewGuideNav> NavDic = new Dictionary<int, NewGuideNav>();        
}
