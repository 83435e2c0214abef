/// <summary>
/// Asked before the player ends a battle game while nobody has finished yet.
/// </summary>
public class FinishTipCtrl : SceneCtrl
{
    public void Sure()
    {
        BattleData.Finish(0);
        Close();
    }

    public void Close()
    {
        AudioManager.Play(6);
        SceneManager.instance.CloseScene(SceneManager.SceneName.FinishTip);
    }
}
