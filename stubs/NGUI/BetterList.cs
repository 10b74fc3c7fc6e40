// Stand-in for NGUI's BetterList<T>: a growable array whose buffer and size are public.
using System.Collections.Generic;

public class BetterList<T>
{
    public T[] buffer;
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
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
            T[] newList = new T[(buffer == null) ? 32 : buffer.Length * 2];
            if (buffer != null && size > 0) System.Array.Copy(buffer, newList, size);
            buffer = newList;
        }
        buffer[size++] = item;
    }

    public void Clear()
    {
        size = 0;
    }

    public T[] ToArray()
    {
        T[] list = new T[size];
        if (size > 0) System.Array.Copy(buffer, list, size);
        return list;
    }
}
