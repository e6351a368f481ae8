/*
 * Serializable config table holding a list of LevelCollectCFG entries.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 关卡收集配置表：每个关卡一条 LevelCollectCFG。
/// </summary>
[Serializable]
public class LevelInfos : BaseCFG
{
    public List<LevelCollectCFG> levels = new List<LevelCollectCFG>();
}
