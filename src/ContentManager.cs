using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The game's fixed tables, read from Resources/Config/Content.json and keyed by id in the file's
/// order (levels are listed in id order, so the next level is the following one).
/// </summary>
public class ContentManager : BaseSinglton<ContentManager>
{
    private const string CONTENT_PATH = "Config/Content";

    public Dictionary<int, GunContent> DicGunContents { get; private set; }
    public Dictionary<int, SightingContent> DicSightingContents { get; private set; }
    public Dictionary<int, MuzzlePartsContent> DicMuzzlePartsContents { get; private set; }
    public Dictionary<int, ItemContent> DicItemContents { get; private set; }
    public Dictionary<int, LevelContent> DicLevelContents { get; private set; }
    public Dictionary<int, MapPointContent> DicMapPointContents { get; private set; }

    public void Init()
    {
        JObject root = JObject.Parse(Resources.Load<TextAsset>(CONTENT_PATH).text);

        DicGunContents = new Dictionary<int, GunContent>();
        foreach (GunContent content in root["Guns"].ToObject<List<GunContent>>())
        {
            DicGunContents.Add(content.Id, content);
        }
        DicSightingContents = new Dictionary<int, SightingContent>();
        foreach (SightingContent content in root["Sightings"].ToObject<List<SightingContent>>())
        {
            DicSightingContents.Add(content.Id, content);
        }
        DicMuzzlePartsContents = new Dictionary<int, MuzzlePartsContent>();
        foreach (MuzzlePartsContent content in root["MuzzleParts"].ToObject<List<MuzzlePartsContent>>())
        {
            DicMuzzlePartsContents.Add(content.Id, content);
        }
        DicItemContents = new Dictionary<int, ItemContent>();
        foreach (ItemContent content in root["Items"].ToObject<List<ItemContent>>())
        {
            DicItemContents.Add(content.Id, content);
        }
        DicLevelContents = new Dictionary<int, LevelContent>();
        foreach (LevelContent content in root["Levels"].ToObject<List<LevelContent>>())
        {
            DicLevelContents.Add(content.Id, content);
        }
        DicMapPointContents = new Dictionary<int, MapPointContent>();
        foreach (MapPointContent content in root["MapPoints"].ToObject<List<MapPointContent>>())
        {
            DicMapPointContents.Add(content.Id, content);
        }
    }
}
