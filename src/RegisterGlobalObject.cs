/*
 * Adds its GameObject to a GlobalObjectList, in Awake or in Start depending on registerInAwake,
 * and removes it in OnDestroy. With unregisterOnDisable set, OnEnable and OnDisable also add and
 * remove it, so disabled objects drop out of the list.
 */
using UnityEngine;

public class RegisterGlobalObject : MonoBehaviour
{
    [SerializeField] private GlobalObjectList list;
    [SerializeField] private bool registerInAwake = true;
    [SerializeField] private bool unregisterOnDisable = false;


    private void Awake()
    {
        if (this.registerInAwake)
        {
            this.list.add(this.gameObject);
        }
    }

    private void Start()
    {
        if (!this.registerInAwake)
        {
            this.list.add(this.gameObject);
        }
    }

    private void OnDestroy()
    {
        this.list.remove(this.gameObject);
    }

    private void OnEnable()
    {
        if (this.unregisterOnDisable)
        {
            this.list.add(this.gameObject);
        }
    }

    private void OnDisable()
    {
        if (this.unregisterOnDisable)
        {
            this.list.remove(this.gameObject);
        }
    }

}
