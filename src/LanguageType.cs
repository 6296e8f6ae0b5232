/// <summary>
/// Languages of Language.json, in the order of the texts of each id.
/// </summary>
public enum LanguageType
{
    Chinese,
    English,
}
