/*
 * Scene data for a door: the room it belongs to, the room on the other side, and roomSide.
 */
using UnityEngine;

public class InteriorDoor : MonoBehaviour
{
    public Direction roomSide;

    public Room room;
    public Room otherSideRoom;
}
