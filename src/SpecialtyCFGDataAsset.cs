/*
 * Config section of specialty rows. GetSpeicialtyInfo uses the id as a list index; an out-of-range
 * id logs an error and returns the first row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class SpecialtyCFGDataAsset:BaseCFG
{
    public List<SpecialtyCFG> _SpecialtyCfgs = new List<SpecialtyCFG>();

    public SpecialtyCFG GetSpeicialtyInfo(int id)
    {
        try
        {
            return _SpecialtyCfgs[id];
        }
        catch 
        {
            Debug.LogError("未找到对应特产信息 特产ID:"+id);
            return _SpecialtyCfgs[0];
        }
    }
}
