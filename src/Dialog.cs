/*
 * Base class for dialogs. Show activates the object and marks it showing, Close destroys it only
 * while it is showing, and Hide just deactivates it. Pressing Escape in any frame calls
 * OnBackPressed, which closes the dialog by default and which subclasses override.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Dialog : MonoBehaviour
{
    public DialogType dialogType;
    public string from;
    private bool isShowing = false;

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackPressed();
        }
    }

    public virtual void Show()
    {
        isShowing = true;
        transform.gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        // Guards against a double close, so a second Close call, or one after Hide, does nothing.
        if (!isShowing)
        {
            return;
        }

        isShowing = false;
        DoClose();
    }

    private void DoClose()
    {
        Destroy(transform.gameObject);
    }

    public void Hide()
    {
        transform.gameObject.SetActive(false);
        isShowing = false;
    }

    public bool IsShowing()
    {
        return isShowing;
    }

    protected virtual void OnBackPressed()
    {
        Close();
    }
}
