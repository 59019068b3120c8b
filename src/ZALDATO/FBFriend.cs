/*
 * Friend record of id, name and score, plus one static list shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZALDATO
{
    public class FBFriend
    {
        public string fbID { get; set; }

        public string fbName { get; set; }

        public int fbScore { get; set; }
        public static List<FBFriend> lstAllFriend;

       
    }
}
