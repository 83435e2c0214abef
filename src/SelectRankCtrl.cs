/*
 * Leaderboard picker whose board slides from x 1200 to 0 while the panel fades in over 0.2 s.
 * Closing only fades out over 0.1 s and then deactivates, leaving the board where it is until the
 * next open resets it. All three rank buttons open the Tip scene with the same not-yet-available
 * message.
 */
using UnityEngine;
using DG.Tweening;

public class SelectRankCtrl : SceneCtrl {
	public Transform Board;

	public override void OpenScene () {
		AudioManager.Play(0);
		// Both the fade and the board tween are killed first, so reopening during a close restarts
		// cleanly and drops the pending deactivation.
		CG.DOKill();
		CG.alpha = 0;
		gameObject.SetActive (true);
		CG.DOFade (1, 0.2f).SetUpdate (true).SetEase (Ease.Linear);
		Board.DOKill ();
		Board.SetLocalPositionX (1200);
		Board.DOLocalMoveX (0, 0.2f).SetUpdate (true).SetEase (Ease.Linear);
	}

	public override void CloseScene () {
		CG.DOFade(0, 0.1f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(()=>{
			gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// 关闭。
	/// </summary>
	public void Close(){
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.SelectRank);
	}

	/// <summary>
	/// 查看每日挑战。
	/// </summary>
	public void OpenDailyRank(){
		SceneManager.instance.OpenScene (SceneManager.SceneName.Tip);
		TipCtrl.instance.Set ("该功能暂未开放");
	}

	/// <summary>
	/// 查看经典纸牌 - 抽1张 3张排行榜。
	/// </summary>
	public void OpenOneCardRank(){
		SceneManager.instance.OpenScene (SceneManager.SceneName.Tip);
		TipCtrl.instance.Set ("该功能暂未开放");
	}

	public void OpenThreeCardsRank(){
		SceneManager.instance.OpenScene (SceneManager.SceneName.Tip);
		TipCtrl.instance.Set ("该功能暂未开放");
	}
}
