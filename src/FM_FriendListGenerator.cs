/// <summary>
/// Friend list of the friend-match scene: FD_FriendListGenerator, whose FD_FriendPanel rows include
/// FM_FriendPanel.
/// </summary>
public class FM_FriendListGenerator : FD_FriendListGenerator
{
}
