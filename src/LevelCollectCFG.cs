/*
 * Serializable per-level settings, matched by levelID in CFGMananger.GetLevelInfo, with a
 * special-count range and four int lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LevelCollectCFG
{
    public int levelID;
    public int minSpecialCount;
    public int maxSpecialCount;
    public List<int> specialTypeID = new List<int>();
    public List<int> specialID = new List<int>();
    public List<int> specialCount = new List<int>();
    public List<int> speicalWeight = new List<int>();
}
