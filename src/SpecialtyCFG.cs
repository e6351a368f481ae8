/*
 * Serializable row per specialty: ID, name, description, cityBelongSpecialty and selling price.
 */
using System;

[Serializable]
public class SpecialtyCFG
{
   public int specialtyID;
   public  string specialtyName;
   public  string specialtyDescription;
   public  int cityBelongSpecialty;
   public  int specialtySellingPrice;

}
