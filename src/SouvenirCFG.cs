/*
 * Serializable row per souvenir: ID, name, description, tips, trigger text, cityBelongSouvenir and
 * cost.
 */
using System;
[Serializable]
public class SouvenirCFG
{
    public int   souvenirID;
    public string   souvenirName;
    public string   souvenirDescription;
    public string souvenirTips;
    public string triggerInfo;
    public int cityBelongSouvenir;
    public int souvenirCost;
}
