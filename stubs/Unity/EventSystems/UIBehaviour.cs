// Stand-in for the Unity engine: not the engine.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components: the engine messages as methods subclasses override.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
