/// <summary>
/// Asked from the table's Home button during a battle; its quit button calls GameCtrl.QuitBattle.
/// </summary>
public class ChooseTipCtrl : SceneCtrl
{
    public void Close()
    {
        AudioManager.Play(6);
        SceneManager.instance.CloseScene(SceneManager.SceneName.ChooseTip);
    }
}
