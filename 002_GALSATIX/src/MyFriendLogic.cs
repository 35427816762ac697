using UnityEngine;

/// <summary>
/// My friend list view logic with no members yet.
/// </summary>
public class MyFriendLogic
{
}
