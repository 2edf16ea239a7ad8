/*
 * Holds the list of skins on offer and finds one by id. Lookup is a linear FirstOrDefault search
 * that returns the first match or null. The SkinID overload converts the enum to its name and
 * delegates to the string overload, so catalog ids must equal the enum names exactly to be found.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Class representing catalog with catalog items;
/// similar to PlayFab catalog
/// </summary>
[Serializable]
public class Catalog
{
    #region Fields

    public List<CatalogItem> skins = new List<CatalogItem>();

    #endregion // Fields

    #region Builts

    public Catalog()
    {
        
    }

    #endregion // Builts

    #region Properties

    #region Non Static

    /// <summary>
    /// Counts a null list as empty as well as a list with no items.
    /// </summary>
    public bool IsEmpty => ((skins == null) || (!skins.Any()));

    #endregion // Non Static

    #endregion // Properties

    #region Methods

    #region Non Static

    [ContractAnnotation("id:null => null")]
    public CatalogItem GetSkinByID(string id)
    {
        return skins.FirstOrDefault(skin => (skin.id == id));
    }

    [ContractAnnotation("id:null => null")]
    public CatalogItem GetSkinByID(SkinID id)
    {
        return GetSkinByID(id.ToString());
    }

    #endregion // Non Static

    #endregion // Methods
}

/// <summary>
/// Class represention catalog items
/// similar to PlayFab catalog items
/// </summary>
[Serializable]
public class CatalogItem
{
    #region Fields

    /// <summary>
    /// Compared to lookup ids with ordinal string equality.
    /// </summary>
    public string id;

    public ItemClass itemClass;

    public string displayName;

    public string description;

    /// <summary>
    /// The price compared against the player's coins; the four-argument constructor leaves it null.
    /// </summary>
    public Currency price;

    #endregion // Fields

    #region Builts

    public CatalogItem(string id, ItemClass itemClass, string displayName, string description)
    {
        this.id = id;

        this.itemClass = itemClass;

        this.displayName = displayName;

        this.description = description;
    }

    public CatalogItem(string id, ItemClass itemClass, string displayName, string description, Currency price) 
        : this(id, itemClass, displayName, description)
    {
        this.price = price;
    }

    #endregion // Builts
}
