// Stand-in for the PlayFab client SDK's models: the request and result types that the game's
// services use, with the members they read and write.
using System;
using System.Collections.Generic;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
    }
}

namespace PlayFab.ClientModels
{
    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetUserAccountInfo, GetPlayerProfile, GetPlayerStatistics, GetUserData, GetUserInventory, GetUserVirtualCurrency, GetTitleData;
    }

    public class LoginWithCustomIDRequest
    {
        public bool? CreateAccount;
        public string CustomId;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class UserTitleInfo
    {
        public string DisplayName;
    }

    public class UserAccountInfo
    {
        public string PlayFabId;
        public DateTime Created;
        public UserTitleInfo TitleInfo;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    public class ItemInstance
    {
        public string ItemId, ItemInstanceId, ItemClass;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public UserAccountInfo AccountInfo;
        public Dictionary<string, UserDataRecord> UserData;
        public Dictionary<string, int> UserVirtualCurrency;
        public List<StatisticValue> PlayerStatistics;
        public List<ItemInstance> UserInventory;
        public Dictionary<string, string> TitleData;
    }

    public class LoginResult
    {
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class GetUserDataRequest { }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult { }

    public class GetAccountInfoRequest
    {
        public string PlayFabId;
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class CatalogItem
    {
        public string ItemId, ItemClass, DisplayName, Description;
        /// <summary>
        /// Starts as an empty table in this stub, so an item with no prices reads as empty. In the
        /// PlayFab SDK's model the field is null unless set.
        /// </summary>
        public Dictionary<string, uint> VirtualCurrencyPrices = new Dictionary<string, uint>();
    }

    public class GetCatalogItemsRequest
    {
        public string CatalogVersion;
    }

    public class GetCatalogItemsResult
    {
        public List<CatalogItem> Catalog;
    }

    public class GetUserInventoryRequest { }

    public class GetUserInventoryResult
    {
        public List<ItemInstance> Inventory;
        public Dictionary<string, int> VirtualCurrency;
    }

    public class PurchaseItemRequest
    {
        public string CatalogVersion, ItemId, VirtualCurrency;
        public int Price;
    }

    public class PurchaseItemResult
    {
        public List<ItemInstance> Items;
    }

    public class AddUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }

    public class SubtractUserVirtualCurrencyRequest
    {
        public string VirtualCurrency;
        public int Amount;
    }

    public class ModifyUserVirtualCurrencyResult
    {
        public string VirtualCurrency;
        public int Balance;
    }

    public class PlayerProfileViewConstraints
    {
        public bool ShowAvatarUrl, ShowLocations, ShowDisplayName;
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class PlayerLeaderboardEntry
    {
        public int Position, StatValue;
        public string PlayFabId, DisplayName;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult { }
}
