using UnityEngine;

/// <summary>
/// Chat pack of a group channel (world): every message of the channel.
/// </summary>
public class UIChatWorldPack : UIChatPackBase
{
    public UIChatWorldPack(Transform tranf)
        : base(tranf)
    {
    }
}
