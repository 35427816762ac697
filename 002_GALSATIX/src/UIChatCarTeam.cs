using UnityEngine;

/// <summary>
/// Chat pack of the room (car team) channel.
/// </summary>
public class UIChatCarTeam : UIChatWorldPack
{
    public UIChatCarTeam(Transform tranf)
        : base(tranf)
    {
    }
}
