using UnityEngine;

/// <summary>
/// Base of the scene-wide managers. Awake points Instance at this component, so when a scene is
/// loaded again the object of the new scene replaces the old one (the last Awake wins). A derived
/// class that needs its own Awake overrides this one and calls base.Awake() first.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
