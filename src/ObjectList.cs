/*
 * Keeps a duplicate-free collection in insertion order. A HashSet answers membership and Count,
 * and a List serves index access and iteration. Both are updated together before the ObjectAdded
 * or ObjectRemoved delegate is called with the item.
 */
using System.Collections.Generic;

public class ObjectList<T>
{
    private System.Action<T> objectAdded;
    public System.Action<T> ObjectAdded { get => objectAdded; set => objectAdded = value; }

    private event System.Action<T> objectRemoved;
    public System.Action<T> ObjectRemoved { get => objectRemoved; set => objectRemoved = value; }

    private HashSet<T> objectIndex;
    private List<T> objects;

    public ObjectList()
    {
        this.objectIndex = new HashSet<T>();
        this.objects = new List<T>();
    }

    public bool contains(T o)
    {
        return this.objectIndex.Contains(o);
    }

    public T get(int index)
    {
        return this.objects[index];
    }

    public int Count { get => this.objectIndex.Count; }

    /// <summary>
    /// Exposes the live list, so adding or removing items while iterating it throws.
    /// </summary>
    public IEnumerable<T> Iterator { get => this.objects; }

    public void add(T o)
    {
        if (this.objectIndex.Contains(o))
        {
            // Duplicates are ignored and raise no ObjectAdded call.
            return;
        }
        this.objectIndex.Add(o);
        this.objects.Add(o);
        this.objectAdded?.Invoke(o);
    }

    public void remove(T o)
    {
        if (!this.objectIndex.Contains(o))
        {
            return;
        }
        this.objectIndex.Remove(o);
        this.objects.Remove(o);
        this.objectRemoved?.Invoke(o);
    }

}
