using System.Collections.Generic;

/// <summary>
/// Holds objects per sector; runtimeInit must run before add, remove or getAll, since the
/// dictionary is created there.
/// </summary>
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

    protected void add(PlanetSector g, T b)
    {
        if (!_objects.ContainsKey(g))
        {
            _objects.Add(g, new List<T>());

            // The sector's entry is dropped when its GameObject is destroyed, so lists never
            // outlive their sector.
            TriggerOnDestroy.createFor(g.gameObject).onDestroyCallback.registerCallback(
                o =>
                {
                    _objects.Remove(o.GetComponent<PlanetSector>());
                }
            );
        }

        // Duplicates are ignored and raise no added notification.
        if (_objects[g].Contains(b))
        {
            return;
        }

        _objects[g].Add(b);
        elementAddedCallback.notify(b);
    }

    protected void remove(PlanetSector g, T b)
    {
        if (!_objects.ContainsKey(g))
        {
            return;
        }

        if (!_objects[g].Contains(b))
        {
            return;
        }

        _objects[g].Remove(b);
        elementRemovedCallback.notify(b);
    }

    /// <summary>
    /// Returns the live list, creating an empty one for an unknown sector; as in add, the entry
    /// is dropped when the sector's GameObject is destroyed.
    /// </summary>
    public List<T> getAll(PlanetSector gameworld)
    {
        if (!_objects.ContainsKey(gameworld))
        {
            _objects.Add(gameworld, new List<T>());
            TriggerOnDestroy.createFor(gameworld.gameObject).onDestroyCallback.registerCallback(o => _objects.Remove(o.GetComponent<PlanetSector>()));
        }

        return _objects[gameworld];
    }
}
