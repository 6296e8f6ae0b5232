using System.Collections.Generic;
using System.Linq;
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

        DicGunContents = root["Guns"].ToObject<List<GunContent>>().ToDictionary(x => x.Id);
        DicSightingContents = root["Sightings"].ToObject<List<SightingContent>>().ToDictionary(x => x.Id);
        DicMuzzlePartsContents = root["MuzzleParts"].ToObject<List<MuzzlePartsContent>>().ToDictionary(x => x.Id);
        DicItemContents = root["Items"].ToObject<List<ItemContent>>().ToDictionary(x => x.Id);
        DicLevelContents = root["Levels"].ToObject<List<LevelContent>>().ToDictionary(x => x.Id);
        DicMapPointContents = root["MapPoints"].ToObject<List<MapPointContent>>().ToDictionary(x => x.Id);
    }
}
