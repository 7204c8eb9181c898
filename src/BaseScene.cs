/*
 * Scene base with a data field and empty load, back and clear hooks for subclasses to override.
 */
using UnityEngine;

public class BaseScene : MonoBehaviour
{
    public object data;
    public virtual void OnLoadScene(object data = null)
    {
    }

    public virtual void OnBackScene()
    {

    }

    public virtual void OnClear()
    {

    }
}
