using UnityEngine;

/// <summary>
/// 游戏启动入口：the first scene's object. Awake sets the game up, Start opens the main menu.
/// </summary>
public class GameLauncher : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // The dialogs made by UIManager.Init read the content, the language and the save data.
        ContentManager.Instance.Init();
        LanguageManager.Instance.Init();
        SaveDataManager.Instance.Init();
        UIManager.Instance.Init();
    }

    private void Start()
    {
        SceneMoudle.SceneManager.Instance.LoadSceneBySceneName("MainMenu");
    }
}
