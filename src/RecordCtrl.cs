/*
 * High-score table kept in PlayerPrefs as seven ranked slots per draw mode. Keys are "Record" or
 * "RecordTime" followed by the draw number and slot index, so draw 3, slot 0 is "Record30".
 * CheckRecord inserts a finished score for GameCtrl.Draw, and the panel shows draw 1 or draw 3,
 * whichever toggle was last turned on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RecordCtrl : SceneCtrl {
	public Text[] RecordText, DateText;

	/// <summary>
	/// Kept across enables, so reopening shows the last chosen draw.
	/// </summary>
	int ShowID = 1;

	void OnEnable () {
		ShowRecord (ShowID);
	}

	public static void CheckRecord(int score){
		if (score <= 0) {
			return;
		}
		// Slots run from high to low. The first slot whose stored value is at or below the score
		// takes it, with a missing slot reading as 0. On a tie the newer score ranks first.
		for (int i = 0; i < 7; i++) {
			if(score >= PlayerPrefs.GetInt ("Record" + GameCtrl.Draw + i)){
				// Shifts slots i..5 down one place and drops slot 6. For i = 2, j runs from 1 to
				// 4, copying 5→6, 4→5, 3→4 and 2→3.
				for (int j = 1; j < 7 - i; j++) {
					PlayerPrefs.SetInt ("Record" +GameCtrl.Draw + (7-j), PlayerPrefs.GetInt ("Record" +GameCtrl.Draw + (6-j)));
					PlayerPrefs.SetString ("RecordTime" +GameCtrl.Draw + (7-j), PlayerPrefs.GetString ("RecordTime" +GameCtrl.Draw + (6-j)));
				}
				PlayerPrefs.SetInt ("Record" +GameCtrl.Draw + i, score);
				PlayerPrefs.SetString ("RecordTime" +GameCtrl.Draw + i, DateTime.Now.ToString ("yyyy-MM-dd HH:mm"));
				break;
			}
		}
	}

	void ShowRecord(int draw){
		ShowID = draw;
		for(int i = 0; i < 7; i++){
			RecordText[i].text = PlayerPrefs.GetInt ("Record" + draw + i).ToString ();
			DateText[i].text = PlayerPrefs.GetString ("RecordTime" + draw + i);
			// Empty slots read as 0 and empty times as empty strings, and both get placeholders.
			if (RecordText [i].text == "0") {
				RecordText [i].text = "---";
			}
			if (string.IsNullOrEmpty (DateText [i].text)) {
				DateText [i].text = "--:--";
			}
		}
	}

	public void OneCard(bool ison){
		if (ison) {
			TJGA.Event("one_cards2");
			ShowRecord (1);
		}
	}
	public void ThreeCard(bool ison){
		if (ison) {
			TJGA.Event("three_cards2");
			ShowRecord (3);
		}
	}

	public void Close(){
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.Record);
	}
}
