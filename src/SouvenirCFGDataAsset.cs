/*
 * Config section holding the souvenir rows, starting as an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class SouvenirCFGDataAsset:BaseCFG
{
   public List<SouvenirCFG> _SouvenirCfgs = new List<SouvenirCFG>();
}
