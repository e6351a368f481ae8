/*
 * Config section holding the map rows; HallDataAsset.GetCityIsOpen reads its count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MapCFGDataAsset:BaseCFG
{
    public List<MapCFG> _mapCfgs;

}
