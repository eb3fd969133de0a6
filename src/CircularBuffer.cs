using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fixed-capacity queue over a ring of slots, as ICircularBuffer describes. Enumerates from the
/// head to the tail.
/// </summary>
public class CircularBuffer<T> : ICircularBuffer<T>, IEnumerable<T>
{
    private T[] buffer;
    private int head;
    private int count;

    public CircularBuffer(int capacity)
    {
        buffer = new T[capacity];
    }

    public int Count
    {
        get { return count; }
    }

    /// <summary>
    /// Shrinking below Count drops the oldest items.
    /// </summary>
    public int Capacity
    {
        get { return buffer.Length; }
        set
        {
            while (count > value)
                Dequeue();

            T[] items = new T[value];
            for (int i = 0; i < count; i++)
                items[i] = this[i];
            buffer = items;
            head = 0;
        }
    }

    public T this[int index]
    {
        get { return buffer[Slot(index)]; }
        set { buffer[Slot(index)] = value; }
    }

    public T Enqueue(T item)
    {
        T removed = default(T);
        if (count == buffer.Length)
            removed = Dequeue();

        buffer[(head + count) % buffer.Length] = item;
        count++;
        return removed;
    }

    public T Dequeue()
    {
        if (count == 0)
            throw new InvalidOperationException("The buffer is empty.");

        T item = buffer[head];
        buffer[head] = default(T);
        head = (head + 1) % buffer.Length;
        count--;
        return item;
    }

    public void Clear()
    {
        Array.Clear(buffer, 0, buffer.Length);
        head = 0;
        count = 0;
    }

    public int IndexOf(T item)
    {
        for (int i = 0; i < count; i++)
        {
            if (EqualityComparer<T>.Default.Equals(this[i], item))
                return i;
        }
        return -1;
    }

    /// <summary>
    /// The new item goes before the one at index. When full, the head is dropped first, so the
    /// items after it move one place toward the head.
    /// </summary>
    public void Insert(int index, T item)
    {
        Slot(index);
        if (count == buffer.Length)
        {
            Dequeue();
            index = Math.Max(0, index - 1);
        }

        count++;
        for (int i = count - 1; i > index; i--)
            this[i] = this[i - 1];
        this[index] = item;
    }

    public void RemoveAt(int index)
    {
        Slot(index);
        for (int i = index; i < count - 1; i++)
            this[i] = this[i + 1];
        this[count - 1] = default(T);
        count--;
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < count; i++)
            yield return this[i];
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Valid indexes run from 0 to Count - 1, counted from the head.
    /// </summary>
    private int Slot(int index)
    {
        if (index < 0 || index >= count)
            throw new ArgumentOutOfRangeException("index");
        return (head + index) % buffer.Length;
    }
}
