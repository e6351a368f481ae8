/*
 * Config section holding the list of per-order-level probability rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class OrderProbabilityCFGDataAsset:BaseCFG
{
    public List<OrderProbabilityCFG> _probabilityCfgs;
}
