/*
 * A serializable component holding an inspector-editable list of start and end waypoint pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{

    [Serializable]
    public class GALSATIXSimplePathPointOptionItem
    {
        public WayPointItem StartWPItem;
        public WayPointItem EndWPItem;
    }

    public class GALSATIXSimplePathPointOptions : MonoBehaviour
    {
        public List<GALSATIXSimplePathPointOptionItem> PointOptionItemsList = new List<GALSATIXSimplePathPointOptionItem>();
    }
}
