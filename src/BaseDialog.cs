/*
 * Base behaviour for dialogs: OnShow stores the passed data and registers callbacks, OnHide
 * unregisters them and deactivates the object, and subclasses override the empty register hooks.
 */
using UnityEngine;

public class BaseDialog : MonoBehaviour
{
    public object data;

    protected bool interactable = true;

    public virtual void OnShow(object data)
    {
        this.data = data;
        RegisterCallback();
    }

    public virtual void Belong(string layerName, int order) {
        // Sorting is changed only when a Canvas sits on this same object; otherwise the call does
        // nothing.
        Canvas canvas = GetComponent<Canvas>();
        if (canvas != null) {
            canvas.sortingLayerName = layerName;
            canvas.sortingOrder = order;
        }
    }

    public virtual void RegisterCallback()
    {

    }

    public virtual void UnRegisterCallback()
    {

    }

    public virtual void OnHide()
    {
        UnRegisterCallback();
        gameObject.SetActive(false);
    }

    public void OnCloseDialog()
    {
        MonoSingleton<SoundManager>.Instance.OnPlaySound("BT");
        // Closing goes through GameManager rather than calling OnHide directly.
        MonoSingleton<GameManager>.Instance.OnHideDialog(this);
    }
}
