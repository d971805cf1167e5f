/*
 * Base for the button scripts. Start hooks the Button's onClick to OnClick, which drops clicks
 * that come too soon after the last accepted one and otherwise calls the overridable
 * OnButtonClick, whose default plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;


public class BtnBase : MonoBehaviour
{
    protected Button button;
    /// <summary>
    /// Because this field is static, the debounce is shared by all buttons: a click on one blocks
    /// every button for the limit. It starts at DateTime.MinValue, so the first click always
    /// passes.
    /// </summary>
    private static System.DateTime clickTime;

    protected virtual void Start()
    {
        button = GetComponent<Button>();

        if (button != null)
        {
            button.onClick.AddListener(OnClick);

        }
    }

    protected void OnClick()
    {
        System.DateTime now = System.DateTime.Now;
        if ((now - clickTime).TotalMilliseconds < GetButtonTimeLimit())
        {
            Debug.Log("Button click too quick,return");
            return;
        }

        clickTime = now;

        OnButtonClick();


    }

    public virtual void OnButtonClick()
    {
        SoundManager.instance.playClick();
    }

    protected virtual float GetButtonTimeLimit()
    {
        // The limit is in milliseconds, and subclasses may override it.
        return 500f;
    }
}
