using UnityEngine;

// Supplies the cells a TableView shows.
public interface TableViewAdapter
{
    int numberOfItems();
    Transform cellAtIndex(int index);
}
