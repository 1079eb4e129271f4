/// <summary>
/// Club search window of the friend-match scene: FD_UserSearchView under its prefab's name.
/// </summary>
public class FM_UserSearchView : FD_UserSearchView
{
}
