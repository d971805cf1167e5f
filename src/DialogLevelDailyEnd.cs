/*
 * The result dialog of a daily level. SetResults stores the coins won before Start writes them
 * into the text, and the caller supplies the close and play-again callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogLevelDailyEnd : ScaleAnimDialog
{
    public delegate void CloseListener();

    public delegate void PlayAgainListener();

    private int winCoins;
    private bool canReplay;

    public Text textWinCoin;

    private PlayAgainListener onPlayAgainEvent;
    public CloseListener onCloseEvent;

    public void SetResults(int winCoins, bool canReplay)
    {
        this.winCoins = winCoins;
        this.canReplay = canReplay;
    }

    public void setPlayAgainListener(PlayAgainListener playAgainListener)
    {
        onPlayAgainEvent = playAgainListener;
    }

    public void setCloseListener(CloseListener closeListener)
    {
        onCloseEvent = closeListener;
    }

    protected override void Start()
    {
        base.Start();

        textWinCoin.text = string.Format("Got {0} coins!", winCoins);
    }

    public override void Close()
    {
        if (!IsShowing())
        {
            return;
        }

        base.Close();
        // The callback is invoked without a null check, so setCloseListener must be called before
        // the dialog can close.
        onCloseEvent();
    }

    public void PlayAgain()
    {
        if (!IsShowing())
        {
            return;
        }

        // Close runs first, so the close callback fires before the play-again callback.
        // onPlayAgainEvent must be set too.
        Close();
        onPlayAgainEvent();
    }
}
