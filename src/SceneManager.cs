/*
 * Every registered dialog is hidden, then Unity loads the named scene, then the dialog that
 * belongs to that scene is shown. Only "MainMenu" and "Game" have a dialog; any other scene name
 * loads with all dialogs hidden.
 */
namespace SceneMoudle
{
    /// <summary>
    /// 场景切换：隐藏所有面板，加载场景，再显示场景对应的面板
    /// </summary>
    public class SceneManager : BaseSinglton<SceneManager>
    {
        public void LoadSceneBySceneName(string sceneName)
        {
            UIManager.Instance.HideAllDialog();
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
            // The dialog is shown right after the LoadScene call returns, in the same method call.
            switch (sceneName)
            {
                case "MainMenu":
                    BaseDialog<MainMenuDialog>.Instance.Show();
                    break;
                case "Game":
                    BaseDialog<GameDialog>.Instance.Show();
                    break;
            }
        }
    }
}
