/*
 * Game-over prompt: each button plays sound 6 and closes the GameOverTip scene through
 * SceneManager, most also sending a TJGA event. UseProp then calls GameCtrl.UseProp and NewGame
 * then opens the menu, while ReStart deals with DealCards(2) before closing. Closing fades the
 * CanvasGroup out over 0.1 s and deactivates the object only when the fade ends.
 */
using UnityEngine;
using DG.Tweening;

public class GameOverTipCtrl : SceneCtrl {

	public override void CloseScene() {
		CG.DOFade(0, 0.1f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(()=>{
			gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// 关闭提示。
	/// </summary>
	public void Close(){
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.GameOverTip);
	}

	/// <summary>
	/// 使用道具。
	/// </summary>
	public void UseProp(){
		AudioManager.Play(6);
		TJGA.Event("magic_fail");
		TJGA.Event("home_magic");
		SceneManager.instance.CloseScene (SceneManager.SceneName.GameOverTip);
		GameCtrl.instance.UseProp ();
	}

	/// <summary>
	/// 开启新局游戏。
	/// </summary>
	public void NewGame(){
		TJGA.Event("Replay_other");
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.GameOverTip);
		SceneManager.instance.OpenScene (SceneManager.SceneName.Menu);
	}

	/// <summary>
	/// 重新发牌开局。
	/// </summary>
	public void ReStart(){
		TJGA.Event("Replay");
		AudioManager.Play(6);
		GameCtrl.instance.DealCards(2);
		SceneManager.instance.CloseScene(SceneManager.SceneName.GameOverTip);
	}
}
