using System;

/// <summary>
/// Fixed-capacity queue indexed from the head, so index 0 is the oldest item. For a value-type T,
/// the null mentioned under Enqueue can only be default(T).
/// </summary>
public interface ICircularBuffer<T> {

  /// <summary>
  /// Number of items in the buffer.
  /// </summary>
  int Count {
    get;
  }

  /// <summary>
  /// Maximum number of items the buffer can hold.
  /// </summary>
  int Capacity {
    // Count never exceeds this, because Enqueue and Insert drop the head when the buffer is full.
    get;
    set;
  }

  /// <summary>
  /// Adds an item to the end of the buffer.
  ///
  /// If the buffer is already full, the item at the head of the buffer is
  /// removed to make room for the new item.
  /// </summary>
  /// <param name="item">
  /// The item to add.
  /// </param>
  /// <returns>
  /// The item removed from the head, if the buffer was full.
  /// Otherwise, null.
  /// </returns>
  T Enqueue(T item);

  /// <summary>
  /// Removes the item at the head of the buffer.
  ///
  /// If the buffer is empty, an exception is thrown.
  /// </summary>
  /// <returns>
  /// The item removed from the head.
  /// </returns>
  T Dequeue();

  /// <summary>
  /// Empties the buffer.
  /// </summary>
  void Clear();

  /// <summary>
  /// Indexes an item relative to position of the head.
  /// </summary>
  /// <param name="index">
  /// Index relative to the head of the buffer.
  /// </param>
  /// <returns>
  /// The item at the given index.
  /// </returns>
  T this[int index] {
    // Valid indexes run from 0 to Count - 1, counted from the head.
    get;
    set;
  }

  /// <summary>
  /// Finds the index of an item relative to position of the head.
  /// </summary>
  /// <param name="item">
  /// The item to look for.
  /// </param>
  int IndexOf(T item);

  /// <summary>
  /// Inserts an item into the buffer, shifting other items if necessary.
  ///
  /// If the buffer is already full, the item at the head of the buffer is
  /// removed to make room for the new item.
  /// </summary>
  /// <param name="index">
  /// Position within the buffer relative to the head. Must be between 0 and
  /// one less than Count.
  /// </param>
  /// <param name="item">
  /// The item to add.
  /// </param>
  void Insert(int index, T item);

  /// <summary>
  /// Removes the item at the given index from the buffer.
  /// </summary>
  /// <param name="index">
  /// Index relative to the head of the buffer.
  /// </param>
  void RemoveAt(int index);
}
