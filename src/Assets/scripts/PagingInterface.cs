/// <summary>
/// Pages a list of items by start index and page size.
/// </summary>
public interface PagingInterface
{
	void UpdateItems(int itemIndex, int itemNumberPerPage);
	void setPageObjects();
}
