// Part of the stand-in for NGUI: BetterList<T>, the plain growable list the game's table views use.
using System.Collections.Generic;

/// <summary>
/// A list over an array. Enumeration walks the slots by index and is not invalidated by changes,
/// so callers may Add or Remove while a foreach is running (the element after a removed one is
/// then skipped).
/// </summary>
public class BetterList<T>
{
    T[] buffer;
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i)
        {
            yield return buffer[i];
        }
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            T[] grown = new T[buffer == null ? 8 : buffer.Length * 2];
            if (buffer != null)
            {
                System.Array.Copy(buffer, grown, size);
            }
            buffer = grown;
        }
        buffer[size++] = item;
    }

    /// <summary>Removes the first equal item; false when there is none.</summary>
    public bool Remove(T item)
    {
        if (buffer == null)
        {
            return false;
        }
        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (comparer.Equals(buffer[i], item))
            {
                --size;
                System.Array.Copy(buffer, i + 1, buffer, i, size - i);
                buffer[size] = default(T);
                return true;
            }
        }
        return false;
    }

    public void Clear()
    {
        if (buffer != null)
        {
            System.Array.Clear(buffer, 0, size);
        }
        size = 0;
    }
}
