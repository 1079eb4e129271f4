/// <summary>
/// Friend row of the friend-match scene: the friend list's row, under the name its prefab uses.
/// </summary>
public class FM_FriendPanel : FD_FriendPanel
{
}
