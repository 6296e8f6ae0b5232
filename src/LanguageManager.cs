using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Texts shown to the player, read from Resources/Config/Language.json: each id holds one text per
/// LanguageType, in the enum's order. The chosen language is kept in PlayerPrefs.
/// </summary>
public class LanguageManager : BaseSinglton<LanguageManager>
{
    private const string LANGUAGE_PATH = "Config/Language";
    private const string PREFS_KEY_LANGUAGE = "LanguageType";

    private Dictionary<int, string[]> _dicTexts;
    private LanguageType _curLanguageType;

    public LanguageType CurLanguageType
    {
        get { return _curLanguageType; }
    }

    public void Init()
    {
        _dicTexts = JsonConvert.DeserializeObject<Dictionary<int, string[]>>(Resources.Load<TextAsset>(LANGUAGE_PATH).text);
        _curLanguageType = (LanguageType)PlayerPrefs.GetInt(PREFS_KEY_LANGUAGE, (int)LanguageType.Chinese);
    }

    /// <summary>
    /// Keeps the choice and reloads the scene that is shown, so its dialogs set their texts again.
    /// </summary>
    public void ChangeLanguageType(LanguageType languageType)
    {
        _curLanguageType = languageType;
        PlayerPrefs.SetInt(PREFS_KEY_LANGUAGE, (int)languageType);
        SceneMoudle.SceneManager.Instance.LoadSceneBySceneName(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The text of the id in the current language; an id missing from the table is a data error.
    /// </summary>
    public string GetValue(int id)
    {
        string[] texts;
        if (!_dicTexts.TryGetValue(id, out texts))
        {
            throw new KeyNotFoundException("Language id " + id + " is not in " + LANGUAGE_PATH);
        }
        return texts[(int)_curLanguageType];
    }

    /// <summary>
    /// The text of the id with its {0}, {1}... places filled by the args.
    /// </summary>
    public string GetValueToFormat(int id, params string[] args)
    {
        return string.Format(GetValue(id), (object[])args);
    }
}
