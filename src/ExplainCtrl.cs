/// <summary>
/// 玩法说明界面
/// </summary>
public class ExplainCtrl : SceneCtrl
{
    /// <summary>
    /// Plays sound 6, then closes the Explain panel without opening another.
    /// </summary>
    public void Close()
    {
        AudioManager.Play(6);
        SceneManager.instance.CloseScene(SceneManager.SceneName.Explain);
    }
}
