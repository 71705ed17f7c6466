/*
 * Holds ItemListView controls in insertion order, with indexed access, a count, enumeration,
 * adding and clearing.
 */
using System.Collections;
using System.Windows.Forms;
using ProcessPac.ppUserControls;

namespace ProcessPac.PathViews;

public class ItemListViews : IEnumerable
{
    private readonly ArrayList _List = new();

    /// <summary>
    /// The cast always succeeds because Add accepts only ItemListView, and an index outside 0 to
    /// Count-1 throws.
    /// </summary>
    public ItemListView this[int index] => (ItemListView)_List[index];

    public int Count => _List.Count;

    public IEnumerator GetEnumerator()
    {
        return _List.GetEnumerator();
    }

    public void Add(ItemListView NewItemListView)
    {
        _List.Add(NewItemListView);
    }

    public void Clear()
    {
        _List.Clear();
    }
}
