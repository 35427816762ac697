/*
 * A serializable pool entry pairing a car ID with an initial pool count.
 */
using System;
using UnityEngine;

namespace GALSATIX
{
    [Serializable]
    public class GALSATIXUtilityCarPoolItem
    {
        public int CarID;
        public int InitPoolCount;
    }
}
