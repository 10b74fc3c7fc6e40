// Stand-in for NGUI's BetterList<T>: a growable array whose buffer and size are public.

public class BetterList<T>
{
    public T[] buffer;
    public int size = 0;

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
}
