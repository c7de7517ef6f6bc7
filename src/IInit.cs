/// <summary>
/// Two-phase set-up run by RoomViewManager or RoomNavigator: InitAwake on every room object, then
/// InitStart on every one.
/// </summary>
public interface IInit
{
    void InitAwake();
    void InitStart();
}
