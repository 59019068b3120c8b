/*
 * Holds a list of integer ad ids and has no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZALDATO
{
    public class DataParse {
        public List<int> adIds;
    }
}
