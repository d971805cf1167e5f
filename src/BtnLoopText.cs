/*
 * Cycles the label through textLoop: Start shows the first entry, and each click shows the next
 * one, wrapping at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnLoopText : BtnBase
{
    public Text text;
    public string[] textLoop;

    int currentIndex;

    protected override void Start()
    {
        base.Start();

        UpdateButtons();
    }

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        text.text = GetText();
    }

    private string GetText()
    {
        // Returns the entry at currentIndex and then advances it, so after Start the index already
        // points past the shown text. An empty textLoop makes the modulo divide by zero.
        int pos = currentIndex % textLoop.Length;

        string str = textLoop[pos];

        currentIndex++;



        return str;
    }

    public int GetLoopLength()
    {
        return textLoop.Length;
    }
    /// <summary>
    /// Gives the index of the entry the next click will show; with three entries, after one click
    /// the label shows entry 1 and this returns 2.
    /// </summary>
    public int GetCurrentIndex()
    {
        return currentIndex % GetLoopLength();
    }


}
