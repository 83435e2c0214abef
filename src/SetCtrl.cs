/*
 * Settings panel plus static settings, each read and written directly through PlayerPrefs under a
 * key spelled like the property. Some getters give way to game state: VegasMode reads false during
 * a daily challenge or battle, and ShowTip reads false in a battle or in daily challenge 2.
 * Several setters push the change at once to GameCtrl or AudioManager. The panel slides its board
 * in and out, opens sub-panels, and Restore clears ownership flags.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SetCtrl : SceneCtrl {
	//对应 playerpref
	public enum SetData
	{
		/// <summary>
		/// Values 0 to 9 follow the order of the properties below.
		/// </summary>
		NoAdv = 0,
		ThreeCard = 1,
		VegasMode = 2,
		VegasTotal = 3,
		TimeMode = 4,
		LeftHand = 5,
		Music = 6,
		LanaguageID = 7,
		ShowTip = 8,
		Push = 9,
	}

	public static bool NoAdv{
		// Boolean flags are stored as 1 or 0. Any other stored integer reads as false, except for
		// ThreeCard.
		get{return PlayerPrefs.GetInt ("NoAdv", 0) == 1; }
		set{
			if (value) {
				PlayerPrefs.SetInt ("NoAdv", 1);
			} else {
				PlayerPrefs.SetInt ("NoAdv", 0);
			}
		}
	}

	public static bool ThreeCard{
		// Stored as 3 or 1 rather than 1 or 0, and the default of 1 reads as false.
		get { return ( PlayerPrefs.GetInt ("ThreeCard", 1) ) == 3;}
		set{
			if (value) {
				PlayerPrefs.SetInt ("ThreeCard", 3);
			} else {
				PlayerPrefs.SetInt ("ThreeCard", 1);
			}
		}
	}
	public static bool VegasMode{
		get { 
			// In daily and battle games this always reads false, but the setter still stores the
			// choice, which reads back once neither flag is set.
			if (DailyChallengeCtrl.Bo_Daily || ChampionshipCtrl.Bo_Battle)
				return false;
			return PlayerPrefs.GetInt ("VegasMode", 0) == 1;
		}
		set{
			if (value) {
				PlayerPrefs.SetInt ("VegasMode", 1);
			} else {
				PlayerPrefs.SetInt ("VegasMode", 0);
			}
		}
	}
	public static bool VegasTotal{
		get{return PlayerPrefs.GetInt ("VegasTotal", 0) == 1; }
		set{
			if (value) {
				PlayerPrefs.SetInt ("VegasTotal", 1);
			} else {
				PlayerPrefs.SetInt ("VegasTotal", 0);
			}
		}
	}
	public static bool TimeMode{
		get{return PlayerPrefs.GetInt ("TimeMode", 0) == 1; }
		set{
			if (value) {
				PlayerPrefs.SetInt ("TimeMode", 1);
			} else {
				PlayerPrefs.SetInt ("TimeMode", 0);
			}
			// Applies the change to the running game at once, so GameCtrl.instance must already
			// exist.
			GameCtrl.instance.CheckTimeMode();
		}
	}
	public static bool LeftHand{
		get{return PlayerPrefs.GetInt ("LeftHand", 0) == 1; }
		set{
			if (value) {
				PlayerPrefs.SetInt ("LeftHand", 1);
			} else {
				PlayerPrefs.SetInt ("LeftHand", 0);
			}
			// Same immediate refresh, through CheckLeftHand.
			GameCtrl.instance.CheckLeftHand();
		}
	}
	public static bool Music{
		// Music and ShowTip default to on; NoAdv, VegasMode, VegasTotal, TimeMode, LeftHand and
		// Push default to off.
		get{ return PlayerPrefs.GetInt ("Music", 1) == 1; }
		set{
			if (value) {
				PlayerPrefs.SetInt ("Music", 1);
			} else {
				PlayerPrefs.SetInt ("Music", 0);
			}
			// Keeps AudioManager.Switch in step with the stored value.
			AudioManager.Switch = value;
		}
	}
	public static int LanaguageID{
		// Stored as a raw integer that defaults to 0, with no range check.
		get{return PlayerPrefs.GetInt ("LanaguageID", 0); }
		set{
			PlayerPrefs.SetInt ("LanaguageID", value);
		}
	}
	public static bool ShowTip{
		get{
			if (ChampionshipCtrl.Bo_Battle)
				return false;
			// Challenge 2 turns tips off, matching OnEnable hiding BtnShowTip in the same case.
			if (DailyChallengeCtrl.Bo_Daily && DailyChallengeCtrl.ChallengeID == 2)
				return false;
			return PlayerPrefs.GetInt ("ShowTip", 1) == 1; }
		set{
			// Any write, even of the current value, resets GameCtrl.TipCD to 0.
			GameCtrl.TipCD = 0;
			if (value) {
				PlayerPrefs.SetInt ("ShowTip", 1);
			} else {
				PlayerPrefs.SetInt ("ShowTip", 0);
			}
		}
	}
	public static bool Push{
		get{return PlayerPrefs.GetInt ("Push", 0) == 1; }
		set{
			if (value) {
				PlayerPrefs.SetInt ("Push", 1);
			} else {
				PlayerPrefs.SetInt ("Push", 0);
			}
		}
	}

	public GameObject BtnShowTip;
	public Transform Board;

	void OnEnable () {
		if (DailyChallengeCtrl.Bo_Daily && DailyChallengeCtrl.ChallengeID == 2) {
			BtnShowTip.SetActive (false);
		} else {
			BtnShowTip.SetActive (true);
		}
	}

	public override void OpenScene () {
		AudioManager.Play(0);
		CG.DOKill();
		CG.alpha = 0;
		gameObject.SetActive (true);
		CG.DOFade (1, 0.2f).SetUpdate (true).SetEase (Ease.Linear);
		Board.DOKill ();
		// The board starts at y -700 and rises to 475 in 0.2 s; CloseScene sends it back to -700
		// and deactivates only when that slide ends.
		Board.SetLocalPositionY (-700);
		Board.DOLocalMoveY (475, 0.2f).SetUpdate (true).SetEase (Ease.Linear);
	}

	public override void CloseScene () {
		CG.DOFade(0, 0.1f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(()=>{
		});
		Board.DOLocalMoveY (-700, 0.1f).SetUpdate (true).SetEase (Ease.Linear).OnComplete(()=>{
			gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// 关闭。
	/// </summary>
	public void Close(){
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.Set);
	}

	/// <summary>
	/// 打开统计。
	/// </summary>
	public void OpenStatistics(){
		TJGA.Event ("Statistics");
		SceneManager.instance.OpenScene(SceneManager.SceneName.Statistics);
	}

	/// <summary>
	/// 退游戏。
	/// </summary>
	public void QuitGame(){
		TJGA.Event ("button_quit");
		SceneManager.instance.OpenScene(SceneManager.SceneName.Quit);
	}
	/// <summary>
	/// 打开记录。
	/// </summary>
	public void OpenRecord(){
		TJGA.Event ("record");
		SceneManager.instance.OpenScene(SceneManager.SceneName.Record);
	}
	/// <summary>
	/// 打开玩法说明。
	/// </summary>
	public void OpenExplain(){
		TJGA.Event ("button_introduction");
		SceneManager.instance.OpenScene(SceneManager.SceneName.Explain);
	}

	public void Restore(){
		// Clears OwnTheme for themes 2 through ThemeCount, and OwnFront and OwnBack for 2 through
		// 4 only while i is also within ThemeCount; index 1 is never touched.
		for (int i = 2; i <= ThemeCtrl.ThemeCount; i++) {
			PlayerPrefs.SetInt ("OwnTheme" + i, 0);
			if (i <= 4) {
				PlayerPrefs.SetInt ("OwnFront" + i, 0);
				PlayerPrefs.SetInt ("OwnBack" + i, 0);
			}
		}
		SceneManager.instance.OpenScene (SceneManager.SceneName.Tip);
		TJGA.Event ("Resume");
		TipCtrl.instance.Set ("恢复购买成功");
	}
}
