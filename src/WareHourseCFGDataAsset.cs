/*
 * Config section holding the list of warehouse level rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WareHourseCFGDataAsset:BaseCFG
{
    public List<WareHourseCFG> _wareHourseCfgs;
}
