/// <summary>
/// One bookmark of the outline tree: its title, action and target page, as SimpleBookmark gives
/// them; kept in the TreeNode's Tag.
/// </summary>
public struct iTextOutline
{
    public string Title;

    public string Action;

    public string Page;
}
