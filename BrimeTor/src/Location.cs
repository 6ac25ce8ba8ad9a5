/// <summary>
/// Where a stamp goes: page number and position on the page.
/// </summary>
public class Location
{
	public int PageIdx;

	public int x;

	public int y;
}
