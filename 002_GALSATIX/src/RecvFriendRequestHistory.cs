using UnityEngine;

/// <summary>
/// Received friend request history with no members yet.
/// </summary>
public class RecvFriendRequestHistory
{
}
