/*
 * Daily challenge picker with three buttons. On every enable, each button is reset to the
 * challenge label and sprite 0, those whose DailyChallengeCtrl medal is set switch to the done
 * label and sprite 1, and every label goes through its LanguageCtrl. Choosing a challenge copies
 * the calendar selection into the challenge fields, deals a game and closes both challenge scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectChallengeCtrl : SceneCtrl {
	public Sprite[] BtnSp;
	public Text[] BtnText;
	public Image[] BtnImg;

	void OnEnable () {
		CheckBtn ();
	}

	void CheckBtn(){
		for (int i = 0; i < 3; i++) {
			BtnText [i].text = "挑战";
			BtnImg [i].sprite = BtnSp [0];
		}
		if (DailyChallengeCtrl.Medal1) {
			BtnText [0].text = "完成";
			BtnImg [0].sprite = BtnSp [1];
		}
		if (DailyChallengeCtrl.Medal2) {
			BtnText [1].text = "完成";
			BtnImg [1].sprite = BtnSp [1];
		}
		if (DailyChallengeCtrl.Medal3) {
			BtnText [2].text = "完成";
			BtnImg [2].sprite = BtnSp [1];
		}
		for (int i = 0; i < 3; i++) {
			// ReCheck runs after all texts are assigned, so it works on the final label.
			BtnText [i].GetComponent<LanguageCtrl> ().ReCheck ();
		}
	}

	/// <summary>
	/// 关闭。
	/// </summary>
	public void Close(){
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.SelectChallenge);
	}

	/// <summary>
	/// 挑战。
	/// </summary>
	public void Challenge(int _id){
		// _id is 1-based (1 to 3), and a button still showing the done label set by CheckBtn
		// ignores the click.
		if (BtnText [_id - 1].text == "完成") {
			return;
		}
		TJGA.Event("Daily_challenge" + _id);
		// The chosen date and id are stored before DealCards is called with mode 1 and
		// DealChallengeCtrl.DealID.
		DailyChallengeCtrl.ChallengeYear = DailyChallengeCtrl.CalendarYear;
		DailyChallengeCtrl.ChallengeMonth = DailyChallengeCtrl.CalendarMonth;
		DailyChallengeCtrl.ChallengeDay = DailyChallengeCtrl.ChooseDay;
		DailyChallengeCtrl.ChallengeID = _id;
		// Challenge 3 uses draw 3; challenges 1 and 2 use draw 1.
		if (_id == 3) {
			DailyChallengeCtrl.Draw = 3;
		} else {
			DailyChallengeCtrl.Draw = 1;
		}
		GameCtrl.instance.DealCards (1, DailyChallengeCtrl.DealID);
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.SelectChallenge);
		SceneManager.instance.CloseScene(SceneManager.SceneName.DailyChallenge);
	}
}
