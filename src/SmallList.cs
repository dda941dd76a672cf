/// <summary>
/// A list over an array that grows by doubling, for the prop pool's per-type lists.
/// </summary>
public class SmallList<T>
{
    /// <summary>
    /// Four slots at first; Add doubles the length when full, so the fifth item makes it 8.
    /// </summary>
    private T[] items = new T[4];

    public int Count { get; private set; }

    public T this[int index]
    {
        get { CheckIndex(index); return items[index]; }
        set { CheckIndex(index); items[index] = value; }
    }

    private void CheckIndex(int index)
    {
        if (index < 0 || index >= Count)
        {
            throw new System.ArgumentOutOfRangeException("index");
        }
    }

    public void Add(T item)
    {
        if (Count == items.Length)
        {
            System.Array.Resize(ref items, items.Length * 2);
        }

        items[Count] = item;
        Count++;
    }

    public bool Contains(T item)
    {
        // Searches only the first Count slots.
        return System.Array.IndexOf(items, item, 0, Count) >= 0;
    }

    public void RemoveAt(int index)
    {
        CheckIndex(index);
        // With Count 5, RemoveAt(1) makes Count 4, moves items 2 to 4 down one slot and clears
        // slot 4, leaving no stale reference.
        Count--;
        System.Array.Copy(items, index + 1, items, index, Count - index);
        items[Count] = default(T);
    }
}
