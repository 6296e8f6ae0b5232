/// <summary>
/// 面板单例基类
/// </summary>
public abstract class BaseDialog<T> : BaseDialog where T : BaseDialog<T>, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Created on first access and then shared, so every caller of Instance gets the same
            // dialog object.
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
