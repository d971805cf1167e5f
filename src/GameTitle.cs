/*
 * Keeps the header's coin and arrow labels current. Awake subscribes to balance changes and
 * ARROW_COUNT events, OnDestroy removes both handlers, and Start fills the coin label once. pause
 * opens the pause dialog only after a level has started.
 */
using UnityEngine;
using UnityEngine.UI;
using Archery;

public class GameTitle : MonoBehaviour
{
	public Text coin;
	public Text arrowText;
	void Awake()
	{
		CurrencyManager.onBalanceChanged += onBalanceChanged;
		EventService.Instance.GetEvent<GameEvent.ARROW_COUNT>().Subscribe(onArrowCountChanged);
	}

    void OnDestroy()
    {
        CurrencyManager.onBalanceChanged -= onBalanceChanged;
        EventService.Instance.GetEvent<GameEvent.ARROW_COUNT>().Unsubscribe(onArrowCountChanged);
    }
	// Use this for initialization
	void Start ()
    {
		onBalanceChanged();
	}
	public void pause()
    {
        if (BaseLevel.HasGameStarted())
        {
            DialogPause.ShowDialog();
        }
	}
	void onBalanceChanged()
	{
		coin.text = CurrencyManager.GetBalance() + string.Empty;
	}

	void onArrowCountChanged(int arrowCount)
	{
		arrowText.text = arrowCount.ToString();
	}
}
