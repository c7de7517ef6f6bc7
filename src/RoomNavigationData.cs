using UnityEngine;

/// <summary>
/// Data only: the two rooms a passage joins; RoomNavigator.Move goes either way.
/// </summary>
public class RoomNavigationData : MonoBehaviour
{
    public Room roomFrom;
    public Room roomTo;
}
