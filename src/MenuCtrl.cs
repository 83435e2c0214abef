/*
 * Main menu panel: each opening refreshes button and badge state from settings, saved medals and
 * championship cooldowns, then fades in while the board slides up from y -660 to 158. Its buttons
 * start a game with GameCtrl.DealCards using mode 0, 1 or 2, or swap the menu for the daily
 * challenge or championship scene. Closing slides the board back down, and the object is
 * deactivated when that slide ends.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class MenuCtrl : SceneCtrl {
	public Button BtnNewLiveGame;
	public Image BtnNewLiveImg;
	public Sprite NewLiveForbidden;
	public GameObject DailyTip, ChampionTip;
	public Transform Board;

	void Init(){
		// In Vegas or daily mode the live-game button is disabled and shows the forbidden sprite;
		// setting overrideSprite to null restores the Image's normal sprite.
		if (SetCtrl.VegasMode || DailyChallengeCtrl.Bo_Daily) {
			BtnNewLiveGame.enabled = false;
			BtnNewLiveImg.overrideSprite = NewLiveForbidden;
		} else {
			BtnNewLiveGame.enabled = true;
			BtnNewLiveImg.overrideSprite = null;
		}
		DateTime nowtime = DateTime.Now;
		// DailyTip stays on until today's saved medal count reaches 3; the count is read under the
		// key MedalKey builds from the current date and defaults to 0.
		if (PlayerPrefs.GetInt(DailyChallengeCtrl.MedalKey(nowtime.Year, nowtime.Month, nowtime.Day), 0) < 3) {
			DailyTip.SetActive (true);
		} else {
			DailyTip.SetActive (false);
		}
		// ChampionTip shows when any of the four challenge cooldowns is exactly 0.
		if (ChampionshipCtrl.Challenge1CD == 0 || ChampionshipCtrl.Challenge2CD == 0
			|| ChampionshipCtrl.Challenge3CD == 0|| ChampionshipCtrl.Challenge4CD == 0) {
			ChampionTip.SetActive (true);
		} else {
			ChampionTip.SetActive (false);
		}
		GameCtrl.instance.CheckTip ();
	}

	public override void OpenScene () {
		AudioManager.Play(0);
		Init ();
		CG.DOKill();
		CG.alpha = 0;
		gameObject.SetActive (true);
		CG.DOFade (1, 0.2f).SetUpdate (true).SetEase (Ease.Linear);
		// Killing the board tween also cancels a pending close, whose completion callback would
		// otherwise deactivate the reopened menu.
		Board.DOKill ();
		Board.SetLocalPositionY (-660);
		Board.DOLocalMoveY (158, 0.2f).SetUpdate (true).SetEase (Ease.Linear);
	}

	public override void CloseScene () {
		CG.DOFade(0, 0.1f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(()=>{
		});
		// Deactivation hangs on the board tween, because the fade's completion callback is empty.
		Board.DOLocalMoveY (-660, 0.1f).SetUpdate (true).SetEase (Ease.Linear).OnComplete(()=>{
			gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// 音效，关闭。
	/// </summary>
	public void Close(){
		AudioManager.Play (6);
		SceneManager.instance.CloseScene (SceneManager.SceneName.Menu);
	}

	/// <summary>
	/// 新的经典游戏。
	/// </summary>
	public void NewGame(){
		TJGA.Event("Card_New_game");
		// Bo_EasyGroup is set before dealing; Restart deals without touching it.
		GameCtrl.Bo_EasyGroup = true;
		GameCtrl.instance.DealCards(0);
        SceneManager.instance.CloseScene(SceneManager.SceneName.Menu);
	}

	/// <summary>
	/// 新的活局游戏。
	/// </summary>
	public void NewLiveGame(){
		TJGA.Event("Card_Activity_game");
        GameCtrl.Bo_EasyGroup = true;
        GameCtrl.instance.DealCards(1);
		SceneManager.instance.CloseScene(SceneManager.SceneName.Menu);
	}

	public void DailyChallenge(){
		TJGA.Event("Card_Daily_challenge");
		SceneManager.instance.CloseScene (SceneManager.SceneName.Menu);
		SceneManager.instance.OpenScene (SceneManager.SceneName.DailyChallenge);
	}

	public void EnterChampionship(){
		TJGA.Event("Card_Championship");
		SceneManager.instance.CloseScene (SceneManager.SceneName.Menu);
		SceneManager.instance.OpenScene (SceneManager.SceneName.Championship);
	}

	/// <summary>
	/// 重新开始。
	/// </summary>
	public void Restart(){
		TJGA.Event("Card_Replay_game");
		GameCtrl.instance.DealCards(2);
		SceneManager.instance.CloseScene(SceneManager.SceneName.Menu);
	}

	public void RemoveAdv(){
		TJGA.Event("NO_ads");
	}
}
