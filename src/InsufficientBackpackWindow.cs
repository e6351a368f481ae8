/*
 * Builds a header plus one "name xcount" line per specialty from two parallel lists, then opens
 * the window. _counts is read at the same index as _ids, so it needs at least as many entries.
 */
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 仓库空间不足面板：列出没能入库的货物
/// </summary>
public class InsufficientBackpackWindow : HallWindowBase
{
    public Text _info;

    public void Init(List<int> _ids, List<int> _counts)
    {
        SpecialtyCFGDataAsset _cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>();
        _info.text = "仓库空间不足，以下货物未能入库：";
        for (int i = 0; i < _ids.Count; i++)
        {
            _info.text += "\n" + _cfg._SpecialtyCfgs[_ids[i]].specialtyName + " x" + _counts[i];
        }
        OpenWindow();
    }
}
