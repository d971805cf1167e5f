/*
 * Runs a five-second daily reward round where clicking a balloon pops it, and each coin event
 * credits the player. A dialog shows the result when the countdown reaches zero. Start only builds
 * the balloons, and StartGame opens play. Playing again rebuilds the balloons before starting. The
 * subscription to the coin event lasts from Awake to OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Archery;
using UnityEngine.UI;
public class LevelDailyRwward : MonoBehaviour
{
    private GameStatus gameStatus;

    public GameObject balloonGroup;
    public GameObject lastBalloonGroup;

    public GameObject overlayPanel;

    public Text textCT;
    /// <summary>
    /// Seconds left in the round; StartGame resets it to 5.
    /// </summary>
    private int countDown = 5;

    /// <summary>
    /// Counts coin events in this round, one per event whatever the coin amount.
    /// </summary>
    private int winCoins;

    protected virtual void Awake()
    {
        EventService.Instance.GetEvent<Archery.GameEvent.BALLOON_COIN>().Subscribe(onBalloonCoin);
    }

    protected virtual void OnDestroy()
    {
        EventService.Instance.GetEvent<Archery.GameEvent.BALLOON_COIN>().Unsubscribe(onBalloonCoin);
    }

    void Start()
    {
        initBalloonGroup();
    }

    void Update()
    {
        if (gameStatus == GameStatus.Started)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Clicks over UI elements are ignored, so pressing a button does not pop a balloon
                // behind it.
                if (!TouchHelper.IsPointerOverUIObject())
                {
                    Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // A 2D raycast with zero direction returns the collider under the clicked
                    // world point.
                    RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);
                    if (hit.collider != null)
                    {
                         BalloonController.Explode(hit.collider.gameObject);

                    }
                }
            }
        }
    }
    protected virtual void onBalloonCoin(int coin)
    {
        Debug.Log("onBalloonCoin:" + coin);
        CurrencyManager.CreditBalance(coin, string.Empty);
        winCoins++;
    }
    private void initBalloonGroup()
    {
        if (lastBalloonGroup != null)
        {
            // The old group is removed at once, so the old balloons are gone before the new set
            // appears.
            DestroyImmediate(lastBalloonGroup);
        }

        GameObject obj = Instantiate(balloonGroup, Vector3.zero, Quaternion.identity);

        Color[] colors = ColorArray.getRandomColors(4);

        List<GameObject> balloonList = Utils.findChildrenByTag(obj, Global.TAG_Balloon);
        Utils.RandomList(balloonList);

        for (int i = 0; i < balloonList.Count; i++)
        {
            GameObject target = balloonList[i];
            int colorIndex = i % (colors.Length);
            Utils.changeSelfColor(target, colors[colorIndex] );
            // Every balloon here carries a coin.
            GameUtils.enableBalloonCoin(target);
        }

        lastBalloonGroup = obj;


    }
    public void StartGame()
    {
        gameStatus = GameStatus.Started;
        winCoins = 0;

        countDown = 5;

        overlayPanel.SetActive(false);
        // The countdown coroutine ends the round.
        StartCoroutine(CountDown());
    }

    private void UpdateText(int count)
    {
        textCT.text = count.ToString() + "s";

    }

    void onGameEnd()
    {
        // Setting Ended stops Update from handling further clicks.
        gameStatus = GameStatus.Ended;

        DialogLevelDailyEnd dialog = (DialogLevelDailyEnd)DialogController.instance.GetDialog(DialogType.LEVEL_DAILY_END, string.Empty);
        dialog.SetResults(winCoins, true);
        dialog.setPlayAgainListener(onPlayAgain);
        dialog.setCloseListener(onCloseDialog);
        dialog.Show();

    }

    void onCloseDialog()
    {
    }
    void onPlayAgain()
    {
        initBalloonGroup();
        StartGame();
    }
    IEnumerator CountDown()
    {
        UpdateText(countDown);

        while (countDown > 0)
        {

            // The text shows 5 first, then 4 down to 0 one second apart, so onGameEnd runs about
            // five seconds after the start.
            yield return new WaitForSeconds(1);

            countDown--;
            UpdateText(countDown);

        }

        onGameEnd();

    }
}
