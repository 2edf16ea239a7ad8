/*
 * Holds the skins the player owns and looks them up by id with a linear first-match search.
 * SetItem adds an item only when no item with the same id is present, so the list keeps at most
 * one entry per id for items added through it. HasItem is a null check on the same lookup.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Class representing inventory similar to PlayFab inventory with inventory items;
/// </summary>
[Serializable]
public class Inventory
{
    #region Fields

    public List<Item> skins = new List<Item>();

    #endregion // Fields

    #region Builts

    public Inventory()
    {

    }

    #endregion // Builts

    #region Properties

    #region Non Static

    /// <summary>
    /// Unlike Catalog.IsEmpty, this does not check the list for null.
    /// </summary>
    public bool IsEmpty => !skins.Any();

    #endregion // Non Satic

    #endregion // Properties

    #region Methods

    #region Non Static

    public Item GetItemByID(string id)
    {
        return skins.FirstOrDefault(skin => (skin.id == id));
    }

    public bool HasItem(string id)
    {
        return (GetItemByID(id) != null);
    }

    public void SetItem(Item item)
    {
        Item itemByID = GetItemByID(item.id);

        if (itemByID == null)
        {
            // An item whose id is already present is ignored, and the existing entry is kept
            // unchanged.
            skins.Add(item);
        }
    }

    #endregion // Non Static

    #endregion // Methods
}

/// <summary>
/// Class representing skin items witch are similar to PlayFab inventory items;
/// </summary>
[Serializable]
public class Item
{
    #region Fields

    public string id;

    public string instanceID;

    public ItemClass itemClass;

    #endregion // Fields

    #region Builts

    public Item(string id, string instanceID, ItemClass itemClass)
    {
        this.id = id;

        this.instanceID = instanceID;

        this.itemClass = itemClass;
    }

    #endregion // Builts
}
