/*
 * Avatar picker: the static ChooseHeadID holds the pending choice and moves the choose marker onto
 * HeadArray[id], and Complete saves it to ChampionshipCtrl.HeadID. Start and OnDisable reset it to
 * the saved id, so closing without Complete discards the choice.
 */
using UnityEngine;

public class SelectHeadCtrl : SceneCtrl {

	public static SelectHeadCtrl instance;
	public Transform choose;
	public static int _chooseheadid;
	public static int ChooseHeadID{
		get{
			return _chooseheadid;
		}set{
			_chooseheadid = value;
			// Needs instance assigned by Awake and HeadArray[value] filled, with value from 0 to
			// 11.
			instance.choose.position = HeadArray [value].position;
		}
	}
	/// <summary>
	/// Created with 12 empty entries, which must be filled before ChooseHeadID is first set.
	/// </summary>
	public static Transform[] HeadArray = new Transform[12];

	void Awake () {
		instance = this;
	}

	void Start(){
		ChooseHeadID = ChampionshipCtrl.HeadID;
	}

	void OnDisable () {
		ChooseHeadID = ChampionshipCtrl.HeadID;
	}

	/// <summary>
	/// 关闭。
	/// </summary>
	public void Close(){
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.SelectHead);
	}

	/// <summary>
	/// 确认。
	/// </summary>
	public void Complete(){
		ChampionshipCtrl.HeadID = ChooseHeadID;
		AudioManager.Play(6);
		SceneManager.instance.CloseScene(SceneManager.SceneName.SelectHead);
	}
}
