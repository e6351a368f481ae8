/*
 * Config section holding the list of PurchasingCFG rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PurchasingCFGDataAsset:BaseCFG
{ 
  public List<PurchasingCFG> _purchasingCitys;


}
