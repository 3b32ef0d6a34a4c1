/*
 * Holds a list of army ids and answers whether a given id is in it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TeamShowArmyItem : UnityEngine.Object
{
   public List<string> armyList;
   public string name;

   public TeamShowArmyItem(List<string> TeamArmyList)
   {
       this.armyList = TeamArmyList;
       name = "33333";
   }

   /// <summary>
   /// Linear scan; null entries are skipped, so a null id never matches.
   /// </summary>
   public bool HasArmy(string id)
   {
       for (int a = 0; a < armyList.Count; a++)
       {
           if (armyList[a]!=null&&armyList[a] == id)
           {
               return true;
           }
       }
       return false;
   }
}
