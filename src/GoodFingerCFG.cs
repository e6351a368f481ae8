/*
 * Serializable settings: a level counter, a probability, an add type, and rows pairing a
 * _goodFingerCount with an _addOrderCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class GoodFingerCountCFG
{
    public int _goodFingerCount;
    public int _addOrderCount;
}
[Serializable]
public class GoodFingerCFGDataAsset:BaseCFG
{
     public int _curFingerCountLevle;
     public float _goodFingerProbability;
     public GoodFingerAddType _goodFingerAddType;
     public List<GoodFingerCountCFG> _fingerCfgs = new List<GoodFingerCountCFG>();
}
