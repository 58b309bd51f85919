/*
 * Keeps a list of elements for each planet sector, without duplicates, and announces each real
 * addition or removal through the two callbacks. runtimeInit must run before add, remove or
 * getAll, because it creates the dictionary; it also drops every listener. Entries are created
 * lazily and removed again when their sector's GameObject is destroyed.
 */
using System.Collections.Generic;

public abstract class PlanetSectorAbstractList<T> : ScriptableObjectBaseClass
{
    public SingleArgumentCallback<T> elementAddedCallback { get; } = new SingleArgumentCallback<T>();

    public SingleArgumentCallback<T> elementRemovedCallback { get; } = new SingleArgumentCallback<T>();

    private Dictionary<PlanetSector, List<T>> _objects;

    public override void runtimeInit()
    {
        base.runtimeInit();

        _objects = new Dictionary<PlanetSector, List<T>>();

        elementAddedCallback.clearCallbacks();
        elementRemovedCallback.clearCallbacks();
    }

    protected void add(PlanetSector sector, T element)
    {
        if (!_objects.ContainsKey(sector))
        {
            _objects.Add(sector, new List<T>());

            // The hook is registered only when the entry is created, so each entry gets one hook.
            TriggerOnDestroy.createFor(sector.gameObject).onDestroyCallback.registerCallback(
                o =>
                {
                    _objects.Remove(o.GetComponent<PlanetSector>());
                }
            );
        }

        // Adding an element that is already present is ignored and raises no callback.
        if (_objects[sector].Contains(element))
        {
            return;
        }

        _objects[sector].Add(element);
        elementAddedCallback.notify(element);
    }

    protected void remove(PlanetSector sector, T element)
    {
        // Removing from an unknown sector, or removing a missing element, does nothing; unlike
        // getAll, it creates no entry.
        if (!_objects.ContainsKey(sector))
        {
            return;
        }

        if (!_objects[sector].Contains(element))
        {
            return;
        }

        _objects[sector].Remove(element);
        elementRemovedCallback.notify(element);
    }

    /// <summary>
    /// Returns the live list, creating an empty one for an unknown sector; as in add, the entry
    /// is dropped when the sector's GameObject is destroyed.
    /// </summary>
    public List<T> getAll(PlanetSector sector)
    {
        if (!_objects.ContainsKey(sector))
        {
            _objects.Add(sector, new List<T>());
            TriggerOnDestroy.createFor(sector.gameObject).onDestroyCallback.registerCallback(o => _objects.Remove(o.GetComponent<PlanetSector>()));
        }

        return _objects[sector];
    }
}
