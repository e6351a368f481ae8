/*
 * Serializable probability rows keyed by _orderLevel, each with a city float list and a
 * mix-and-single float list, gathered in a config section.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class OrderFlashProbabilityCFG
{
    public  int _orderLevel;
    public List<float> _cityProbability = new List<float>();
    public List<float> _mixAndSingleProbability = new List<float>();
}

[Serializable]
public class OrderFlashProbabilityCFGDataAsset:BaseCFG
{
     public List<OrderFlashProbabilityCFG> _flashProbability = new List<OrderFlashProbabilityCFG>(); 
}
