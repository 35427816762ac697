/*
 * A trigger exposes a triggered flag and a name, both read-only.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace QuickLod.GroupSwitch
{
    public interface IGsTrigger
    {
        bool IsTriggered { get; }
        string Name { get; }
    }
}
