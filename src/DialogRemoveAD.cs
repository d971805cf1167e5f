/*
 * A remove-ads dialog. Its static ShowDialog logs the source page and opens the dialog through
 * DialogController, and its static isShowing reports false when no instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogRemoveAD : Dialog
{
    private static DialogRemoveAD sInstance = null;

    void Awake()
    {
        sInstance = this;
    }
    private void OnDestroy()
    {
        sInstance = null;
    }
    public override void Close()
    {
        // Logs cancel on every Close call, before the base class checks whether the dialog is
        // showing.
        ADRemoveStatisticsHelper.OnResult("cancel");
        base.Close();
    }

    public static void ShowDialog(string from)
    {
        ADRemoveStatisticsHelper.OnClick(from);
        DialogController.instance.ShowDialog(DialogType.NO_ADS);
    }

    public static  bool isShowing()
    {
        if (null != sInstance)
        {
            return sInstance.IsShowing();
        }
        return false;
    }
}
