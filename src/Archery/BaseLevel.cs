/*
 * Runs one archery level: it turns a tap into a shot, reacts to game events, and decides win,
 * failure, rescue and the coin payout. A tap in Update only sets a flag, and FixedUpdate then
 * calls the subclass's FireArrow. Each NEXT_ARROW event starts a short coroutine that republishes
 * the arrow count, then either wins the level at zero or asks the subclass for the next arrow.
 * GAME_FAIL ends and pauses the game, and the failure UI offers a rewarded rescue once before the
 * end dialog; a rescue hands control to DoGameRescueAction and waits for onGameRescueCompleted.
 * Coins from balloons are added up and credited once, either at the end dialog or on destroy.
 */
using System;
using UnityEngine;
using Umeng;
using System.Collections;
using System.Collections.Generic;

namespace Archery
{
	public abstract class BaseLevel:MonoBehaviour
	{
        /// <summary>
        /// Started while shots are taken, Ended after a win or failure, and Rescuing between a
        /// successful rescue and onGameRescueCompleted; the static queries and most handlers branch
        /// on it.
        /// </summary>
        protected GameStatus gameStatus;
        /// <summary>
        /// Set on a tap and cleared when the next arrow is ready or a rescue completes; while it is
        /// true, further taps are ignored, so only one shot is in flight.
        /// </summary>
        bool isArrowFlying = false;
        /// <summary>
        /// Makes showGameFailedUI act once, even with repeated clicks or the delayed coroutine; a
        /// rescue result clears it so the UI can be shown again.
        /// </summary>
        bool hasFailUIShown = false;
        bool hasGameWon = false;
        /// <summary>
        /// The latest level that ran Awake; the static HasGame* queries read it and return false
        /// when it is null, for example after OnDestroy.
        /// </summary>
        private static BaseLevel instance;
        /// <summary>
        /// Running total of balloon coins in this level; AddCoins credits it and the end dialog
        /// shows it.
        /// </summary>
        int winCoins;
        /// <summary>
        /// Makes AddCoins credit the balance at most once, although both the end dialog and
        /// OnDestroy call it.
        /// </summary>
        bool hasCoinAdded;
        /// <summary>
        /// Handoff from Update, which reads input, to FixedUpdate, which fires; it is cleared
        /// before FireArrow so one tap fires one arrow.
        /// </summary>
        bool shouldFireArrow= false;
        /// <summary>
        /// Limits the rescue offer to one per level.
        /// </summary>
        bool hasLevelRescueShown= false;

        public static bool HasGameEnded()
        {
            if (instance != null)
            {
                return instance.gameStatus == GameStatus.Ended;
            }
            return false;
        }
        public static bool HasGameStarted()
        {
            if (instance != null)
            {
                return instance.gameStatus == GameStatus.Started ;
            }
            return false;
        }

        protected virtual void Awake()
        {
            instance = this;
            // Each subscription here is undone in OnDestroy with the same method, so a destroyed
            // level no longer receives these events.
            EventService.Instance.GetEvent<GameEvent.NEXT_ARROW>().Subscribe(NextArrowWithDelay);
            EventService.Instance.GetEvent<GameEvent.GAME_FAIL>().Subscribe(onGameFailed);
            EventService.Instance.GetEvent<GameEvent.BALLOON_COIN>().Subscribe(onBalloonCoin);
            EventService.Instance.GetEvent<GameEvent.GAME_RESCUE>().Subscribe(onGameRescueResult);
            
        }

        protected virtual void OnDestroy()
        {
            // Credits coins collected before the level is left without reaching the end dialog;
            // AddCoins skips this if they were already credited.
            AddCoins();
            instance = null;
            EventService.Instance.GetEvent<GameEvent.NEXT_ARROW>().Unsubscribe(NextArrowWithDelay);
            EventService.Instance.GetEvent<GameEvent.GAME_FAIL>().Unsubscribe(onGameFailed);
            EventService.Instance.GetEvent<GameEvent.BALLOON_COIN>().Unsubscribe(onBalloonCoin);
            EventService.Instance.GetEvent<GameEvent.GAME_RESCUE>().Unsubscribe(onGameRescueResult);

        }

        protected virtual void Start()
		{
			gameStatus = GameStatus.Started;
            // Publishes the starting count through ARROW_COUNT so the display is right before the
            // first shot.
            setArrowText(getArrowLeftCount());
		}

        protected virtual void Update() {
            if (gameStatus == GameStatus.Started)
            {
                //检测fire
                if (!isArrowFlying && Input.GetMouseButtonDown(0) && !TouchHelper.IsPointerOverUIObject())
                {   
                    isArrowFlying = true;
                    shouldFireArrow = true;
                }
            }
            else if (gameStatus == GameStatus.Ended && !hasGameWon && Global.PauseWhenGameFailed())
            {
                //时间暂停，检测鼠标事件
                if (Input.GetMouseButtonDown(0) && !TouchHelper.IsPointerOverUIObject())
                {
                    // Reached only when Global.PauseWhenGameFailed is set: no timer shows the
                    // failure UI then, so the first click outside the UI does, and
                    // showGameFailedUI ignores later clicks.
                    showGameFailedUI();
                }
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackPressed();
            }
        }

        protected virtual void FixedUpdate()
        {
            if (shouldFireArrow)
            {
                shouldFireArrow =false;
                FireArrow();
                SoundManager.instance.playArrowSound();
            }
        }

        private void onGameSuccess()
        {
            // A win and a failure can both arrive; whichever ends the game first takes effect, and
            // the other returns here.
            if (gameStatus == GameStatus.Ended)
            {
                return;
            }
            Debug.Log("onGameSuccess");
            gameStatus = GameStatus.Ended;
            hasGameWon = true;
            SoundManager.instance.playWin();
            // The end dialog waits Global.GAME_SUCCESS_DELAY in real time, so it opens even when
            // Time.timeScale is zero.
            StartCoroutine(gameWinCoroutine());
            onGameEnd();
        }
        
        private void onGameFailed(float delayTime)
        {
            if (gameStatus == GameStatus.Ended)
            {
                return;
            }
            Debug.Log("onGameFailed");
            gameStatus = GameStatus.Ended;
            SoundManager.instance.playFail();
            onGameEnd();
            // GameFailCoroutine waits with WaitForSecondsRealtime, which ignores Time.timeScale,
            // so its delay runs out however PauseGame treats time.
            GameUtils.PauseGame();
            // When PauseWhenGameFailed is set, the failure UI is left to the click check in Update
            // instead of a timer.
            if (!Global.PauseWhenGameFailed())
            {
                StartCoroutine(GameFailCoroutine(delayTime));
            }
        }

        private void showGameFailedUI()
        {
            if (hasFailUIShown)
            {
                return;
            }
            Debug.Log("showGameFailedUI");
            hasFailUIShown = true;
            //游戏失败
            if (ShouldShowLevelRescueDialog())
            {
                ShowLevelRescueDialog();
                // Set after showing, so that if the rescue is declined, the next showGameFailedUI
                // call goes to the end dialog instead.
                hasLevelRescueShown = true;
            }
            else {
                showLevelEndDialog(false);
            }
        }

        protected virtual void onBalloonCoin(int coin)
        {
            Debug.Log("onBalloonCoin:"+coin);
            winCoins += coin;
            StatisticsUtils.Bonus(coin, BonusType.Level_Coin);
            
        }

        void AddCoins()
        {
            // A total of zero or less is not credited, and the flag is set only when a credit
            // happens.
            if (!hasCoinAdded&&winCoins>0) {
                hasCoinAdded = true;
                CurrencyManager.CreditBalance(winCoins);
            }
        }

        private void showLevelEndDialog(bool isSuccessful)
        {
            // Credits first so the balance already includes winCoins; the dialog still receives
            // that total and the fired count.
            AddCoins();
            DialogLevelEnd dialogLevelEnd = (DialogLevelEnd)DialogController.instance.GetDialog(DialogType.LEVEL_END);
            dialogLevelEnd.SetResult(isSuccessful, winCoins, getArrowFiredCount());
            dialogLevelEnd.Show();
        }

        private void ShowLevelRescueDialog()
        {
            DialogController.instance.ShowDialog(DialogType.LEVEL_RESCUE);
        }

        private int getCurrentLevel()
        {
            return LevelManager.GetCurrentLevel();
        }

		private void NextArrowWithDelay()
		{
			StartCoroutine (nextArrowCoroutine ());
		}

		IEnumerator nextArrowCoroutine()
		{
            // A scaled-time delay, unlike the realtime waits elsewhere; the status is checked
            // again afterwards because the game may have ended during it.
            yield return new WaitForSeconds(0.1f);
            if (gameStatus != GameStatus.Started) {
                yield break;
            }

            if (!isArrowFlying && hasArrowExist())
            {
                /* 
                 * 如果Arrow插在盘子上
                 * 则弓执行NEXT_ARROW之前Arrow已经生成，无需再生成
                 * 此时应该直接返回
                 */
                Debug.Log("Arrow has Generated,return");
                yield break;
            }
            int arrowLeftCount = getArrowLeftCount();
            setArrowText(arrowLeftCount);
            // Zero arrows left while the status is still Started means every arrow was shot
            // without a failure, which counts as a win.
            if (arrowLeftCount <= 0)
            {
                //win
                onGameSuccess();
            }
            else {
                onNextArrow();
                // Cleared only after onNextArrow, so a tap cannot fire before the subclass has
                // readied the next arrow.
                isArrowFlying = false;
            }
		}

        IEnumerator gameWinCoroutine()
        {
            yield return new WaitForSecondsRealtime(Global.GAME_SUCCESS_DELAY);
            showLevelEndDialog(true);
		}

        IEnumerator ResumeGameCoroutine()
        {
            yield return new WaitForSecondsRealtime(0.5f);
            GameUtils.ResumeGame();
        }

        #region Abstract
        protected abstract void DoGameRescueAction();

        protected abstract void onNextArrow();
        #endregion
        protected void setArrowText(int arrowLeftCount)
        {
            EventService.Instance.GetEvent<GameEvent.ARROW_COUNT>().Publish(arrowLeftCount);
        }

        protected virtual void OnBackPressed() {
            if (gameStatus == GameStatus.Started)
            {
                DialogPause.ShowDialog();
            }
        }

        IEnumerator GameFailCoroutine(float delayTime)
        {
            yield return new WaitForSecondsRealtime(delayTime);
            showGameFailedUI();
        }

        bool ShouldShowLevelRescueDialog()
        {
            // All three must hold: no rescue offered yet, a rewarded video ready, and at least
            // GetLevelContinueCount arrows fired; for example, a count of 3 with 6 level arrows
            // and 2 left (4 fired) qualifies.
            return !hasLevelRescueShown && VideoRewardManager.instance.isRewardVideoReady()&& (CloudControlManager.GetLevelContinueCount() <= getArrowFiredCount());
        }
        
        private void onGameRescueResult(bool isSuccess)
        {
            Debug.Log("onGameRescueResult:" + isSuccess);
            // hasFailUIShown is cleared so the failure path can run again; on a declined rescue
            // the call below then shows the end dialog, because hasLevelRescueShown is already
            // set.
            DialogLevelRescue.CloseRescueDialog();
            hasFailUIShown = false;
            LevelRescueHelper.NoRescueClick();
            if (isSuccess)
            {
                StartCoroutine(GameRescuedCoroutine(1f));
            }
            else
            {
                showGameFailedUI();
            }
        }

        protected virtual void onGameEnd() { }

        IEnumerator GameRescuedCoroutine(float delay)
        {
            yield return new WaitForSecondsRealtime(delay);
            onGameRescued();
        }

        /// <summary>
        /// 游戏从失败状态中恢复，开始进入继续状态
        /// </summary>
        private void onGameRescued()
        {
            Debug.Log("onGameRescued");
            // Rescuing is neither Started nor Ended, so taps, the pause dialog and NEXT_ARROW
            // handling stay off until the subclass calls onGameRescueCompleted.
            this.gameStatus = GameStatus.Rescuing;
            DoGameRescueAction();
        }

        /// <summary>
        /// 逃生动作完成，游戏开始可进入正常可继续状态
        /// </summary>
        protected void onGameRescueCompleted()
        {
            Debug.Log("onGameRescueCompleted");
            // Back to normal play: isArrowFlying is reset so the next tap fires, and the game
            // paused at failure is resumed.
            this.gameStatus = GameStatus.Started;
            this.isArrowFlying = false;
            GameUtils.ResumeGame();
           
        }

        #region 获取箭数 
        private int getArrowFiredCount()
        {
            // Example: a level of 6 arrows with 2 left reports 4 fired; a subclass that overrides
            // GetLevelArrowCount changes this figure and the rescue check with it.
            return GetLevelArrowCount() - getArrowLeftCount();
        }

        protected virtual int GetLevelArrowCount()
        {
            return Global.ArrowCount;
        }
        #endregion

        #region 没有箭

        /// <summary>
        /// 当前箭用完了吗？
        /// </summary>
        /// <returns></returns>
        protected abstract bool hasArrowExist();

        /// <summary>
        /// 自动发射箭
        /// </summary>
        protected abstract void FireArrow();

        /// <summary>
        /// 真正的剩余数
        /// </summary>
        /// <returns></returns>
        protected abstract int getArrowLeftCount();


        #endregion
        
    }
}
