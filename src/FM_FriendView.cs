/// <summary>
/// The friend-match scene's name for the shortcut kinds; they are FD_FriendView's.
/// </summary>
public class FM_FriendView : FD_FriendView
{
}
