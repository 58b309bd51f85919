/*
 * Lets other code learn when a GameObject is destroyed: subscribers to onDestroyCallback receive
 * that GameObject from OnDestroy.
 */
using UnityEngine;

public class TriggerOnDestroy : MonoBehaviour
{
    public SingleArgumentCallback<GameObject> onDestroyCallback {get;} = new SingleArgumentCallback<GameObject>();

    public static TriggerOnDestroy createFor(GameObject o)
    {
        // An existing component is reused, so repeated calls share one callback list.
        o.TryGetComponent(out TriggerOnDestroy comp);
        if (comp!=null){
            return comp;
        }
        return o.AddComponent<TriggerOnDestroy>();
    }

    private void OnDestroy()
    {
        onDestroyCallback.notify(this.gameObject);
    }
}
