/*
 * Asset holding cannon icons, cannon colours, skin icons and skin textures, loaded from a
 * Resources asset named ResourcesSystem the first time Instance is read. Lookups match by asset
 * name or cannon type with FirstOrDefault, so a missing entry returns null unless a fallback to
 * the first entry is coded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Pairs a cannon type with its colour; marked serializable so the list can be edited on the asset.
/// </summary>
[Serializable] public class ColorData
{
    public CannonType cannonType;
    public Color color;
}

[CreateAssetMenu(fileName = "ResourcesSystem", menuName = "ScriptableObject/ResourcesSystem", order = 1)]
public class ResourcesSystem : ScriptableObject
{
    public static ResourcesSystem instance;
    public static ResourcesSystem Instance
    {
        get
        {
            // The loaded asset is cached; if loading yields null, the next access tries again.
            if (instance == null) { instance = Resources.Load("ResourcesSystem") as ResourcesSystem; }
            return instance;
        }
    }

    public List<Sprite> cannonIcons;
    public List<ColorData> cannonsColorData;
    public List<Sprite> skinIcons;
    public List<Texture> skinTextures;

    public Sprite GetCannonIconByCannonType(CannonType cannonType)
    {
        switch (cannonType)
        {
            case CannonType.Auto: return cannonIcons.FirstOrDefault(icon => icon.name == cannonType.ToString());
            case CannonType.Obstacle: return cannonIcons.FirstOrDefault(icon => icon.name == cannonType.ToString());
            case CannonType.Chest: return cannonIcons.FirstOrDefault(icon => icon.name == cannonType.ToString());
            // Any other cannon type gets the first icon in the list, or null when the list is
            // empty.
            default: return cannonIcons.FirstOrDefault();
        }
    }

    public ColorData GetCannonColorDataByCannonType(CannonType cannonType)
    {
        switch (cannonType)
        {
            case CannonType.Obstacle: return cannonsColorData.FirstOrDefault(data => data.cannonType == cannonType);
            case CannonType.Chest: return cannonsColorData.FirstOrDefault(data => data.cannonType == cannonType);
            // Auto and any other type get the first colour entry, whatever type that entry holds.
            default: return cannonsColorData.FirstOrDefault();
        }
    }

    public Sprite GetSkinIconByID(string skinID) { return skinIcons.FirstOrDefault(icon => icon.name == skinID); }

    public Texture GetSkinTextureByID(string skinID)
    {
        Texture result = skinTextures.FirstOrDefault(t => t.name == skinID);
        // Unknown skin IDs fall back to the first texture; First throws if the list is empty.
        if (result == null) { result = skinTextures.First(); }

        return result;
    }
}
