/// <summary>
/// 关卡流程：进入关卡（花费精力或免费）、重新开始和放弃。Each entry gives a fixed number of restarts.
/// </summary>
public class LevelManager : BaseSinglton<LevelManager>
{
    /// <summary> 每次进入关卡可以重新开始的次数 </summary>
    private const int MAX_RESTART_TIMES = 2;
    private const string SCENE_NAME_GAME = "Game";
    private const string SCENE_NAME_MAIN_MENU = "MainMenu";

    private LevelContent _curLevelContent;
    private int _restartTimes;

    /// <summary> 当前进入的关卡 </summary>
    public LevelContent CurLevelContent
    {
        get { return _curLevelContent; }
    }

    public void CostEnterLevel(LevelContent content)
    {
        SaveDataManager.Instance.CutEnergy(content.CostEnery);
        EnterLevel(content);
    }

    public void FreeEnterLevel(LevelContent content)
    {
        EnterLevel(content);
    }

    /// <summary>
    /// times is the number of restarts left for this entry.
    /// </summary>
    public bool CanRestartLevel(out int times)
    {
        times = _restartTimes;
        return _restartTimes > 0;
    }

    public void RestartLevel()
    {
        _restartTimes--;
        SceneMoudle.SceneManager.Instance.LoadSceneBySceneName(SCENE_NAME_GAME);
    }

    public void GiveUpLevel()
    {
        SceneMoudle.SceneManager.Instance.LoadSceneBySceneName(SCENE_NAME_MAIN_MENU);
    }

    /// <summary>
    /// The HUD shows the scope when the gun in use has a sight, else the front sight.
    /// </summary>
    private void EnterLevel(LevelContent content)
    {
        GunData gunData = SaveDataManager.Instance.FindGunData(SaveDataManager.Instance.CurUseGunId);
        BaseSinglton<PlayerData>.Instance.CurGunViewType = gunData.HaveEuipSight ? GunViewType.Sighting : GunViewType.FrontSight;
        _curLevelContent = content;
        _restartTimes = MAX_RESTART_TIMES;
        SceneMoudle.SceneManager.Instance.LoadSceneBySceneName(SCENE_NAME_GAME);
    }
}
