/// <summary>
/// Search results of the friend-match scene: FD_SearchListGenerator with its FD_SearchPanel rows.
/// </summary>
public class FM_SearchListGenerator : FD_SearchListGenerator
{
}
