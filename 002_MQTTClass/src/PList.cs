/*
 * A List<T> subclass that raises events after items are added or removed. Single-item events carry
 * the affected item and an index in NListEventArgs. Its methods hide the List<T> members of the
 * same names rather than override them, so calls made through a List<T> or interface reference
 * raise no events. Each event fires only after the base list has already changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MQTTClass
{
    public class PList<T> : List<T> where T : new()
    {
        public event EventHandler<NListEventArgs<T>> OnDelete = null;
        public event EventHandler OnDeleteALL = null;
        public event EventHandler<NListEventArgs<T>> OnInsert = null;
        public void Add(T item)
        {
            base.Add(item);
            if (this.OnInsert != null)
            {
                this.OnInsert(this, new NListEventArgs<T>(item, this.Count));
            }
        }
        public void Insert(int index, T item)
        {
            base.Insert(index, item);
            if (this.OnInsert != null)
            {
                this.OnInsert(this, new NListEventArgs<T>(item, index));
            }
        }
        public void Remove(T item)
        {
            // IndexOf runs before the removal, while the item is still in place. It finds the
            // first equal item, which is the one List<T>.Remove deletes.
            var index = IndexOf(item);
            base.Remove(item);
            if (this.OnDelete != null)
            {
                this.OnDelete(this, new NListEventArgs<T>(item, index));
            }
        }
        public void RemoveAt(int index)
        {
            // The item is read before removal so the event can carry it. An out-of-range index
            // throws here, before the list changes.
            var item = this[index];
            base.RemoveAt(index);
            if (this.OnDelete != null)
            {
                this.OnDelete(this, new NListEventArgs<T>(item, index));
            }
        }
        public int RemoveAll(Predicate<T> match)
        {
            // OnDeleteALL fires once after the bulk removal, even when nothing matched, and
            // carries no items. The return value is the number removed.
            var val = base.RemoveAll(match);
            if (this.OnDeleteALL != null)
            {
                this.OnDeleteALL(this, new EventArgs());
            }
            return val;
        }
        public void RemoveRange(int index, int count)
        {
            // Removes one item at a time at the same index, because each removal shifts the rest
            // left. OnDelete therefore fires count times, each time with this index. Example:
            // RemoveRange(2, 3) removes the items originally at 2, 3 and 4.
            for (int i = index; i < index + count; i++)
            {
                this.RemoveAt(index);
            }
        }
        public void AddRange(IEnumerable<T> collection)
        {
            // Count before the add is the index of the first new item. Each OnInsert then gets the
            // running position of its item.
            var count = this.Count;
            base.AddRange(collection);
            foreach (var c in collection)
            {
                if (this.OnInsert != null)
                {
                    this.OnInsert(this, new NListEventArgs<T>(c, count));
                }
                count += 1;
            }
        }
        public void InsertRange(int index, IEnumerable<T> collection)
        {
            base.InsertRange(index, collection);
            foreach (var c in collection)
            {
                if (this.OnInsert != null)
                {
                    this.OnInsert(this, new NListEventArgs<T>(c, index));
                }
                // index is advanced per item so each event reports that item's position in the
                // list.
                index += 1;
            }
        }
    }
    /// <summary>
    /// Event payload carrying the affected item and the index reported by PList.
    /// </summary>
    public class NListEventArgs<T> : EventArgs
    {
        public NListEventArgs(T item, int index)
        {
            this.Item = item;
            this.Index = index;
        }
        public T Item { get; set; }
        public int Index { get; set; }
    }
}
