/*
 * On the tap numbered tapIndex, asks the navigator to travel roomTransition; the navigator ignores
 * the request while busy or when neither room is current.
 */
using UnityEngine;

public class ReactSwitchRoom : MonoBehaviour, IReaction
{
    public int tapIndex;
    public RoomNavigationData roomTransition;

    public void React(int tap)
    {
        if (tap == tapIndex)
        {
            RoomNavigator.Instance.Move(roomTransition);
        }
    }

    public int GetMaxTapIndex()
    {
        return tapIndex;
    }

    public bool IsBlockingNextTap()
    {
        return false;
    }
}
