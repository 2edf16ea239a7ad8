// Stand-in for the game's server (PlayFab), in memory: accounts by custom id (made on first
// login) with their user data, display name, inventory, CO balance and statistics; title data, the
// catalog and a few other players' scores come from PlayFabSeed.json. Purchases check the catalog
// price and the balance. NetworkAvailable = false makes every call answer a network error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabStandIn
    {
        public class Account
        {
            public string PlayFabId, CustomId, DisplayName;
            public DateTime Created;
            public Dictionary<string, string> Data = new Dictionary<string, string>();
            public List<ItemInstance> Inventory = new List<ItemInstance>();
            public Dictionary<string, int> VirtualCurrency = new Dictionary<string, int> { { "CO", 0 } };
            public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        public static bool NetworkAvailable = true;
        public static Account LoggedIn { get; internal set; }

        internal static Dictionary<string, Account> accounts;
        internal static Dictionary<string, string> titleData;
        internal static string catalogVersion;
        internal static List<CatalogItem> catalog;

        static PlayFabStandIn() => Reset();

        /// <summary>Forgets every account and reloads the seed.</summary>
        public static void Reset()
        {
            var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayFabSeed.json")));
            var options = new JsonSerializerOptions { IncludeFields = true };
            titleData = seed["titleData"].AsObject().ToDictionary(p => p.Key, p => p.Value.ToJsonString());
            catalogVersion = seed["catalogVersion"].GetValue<string>();
            catalog = seed["catalog"].Deserialize<List<CatalogItem>>(options);
            accounts = new Dictionary<string, Account>();
            LoggedIn = null;
            NetworkAvailable = true;
            foreach (var player in seed["players"].AsArray())
            {
                var account = CreateAccount("seed-" + accounts.Count);
                account.DisplayName = player["DisplayName"].GetValue<string>();
                account.Statistics["Score"] = player["Score"].GetValue<int>();
            }
        }

        internal static Account CreateAccount(string customId) =>
            accounts[customId] = new Account { CustomId = customId, PlayFabId = (0x5A1E0 + accounts.Count).ToString("X"), Created = DateTime.UtcNow };

        internal static UserAccountInfo Info(Account account) =>
            new UserAccountInfo { PlayFabId = account.PlayFabId, Created = account.Created, TitleInfo = new UserTitleInfo { DisplayName = account.DisplayName } };
    }

    public static class PlayFabClientAPI
    {
        /// <summary>
        /// Runs the work and one callback before returning, on the caller's thread, whereas the
        /// PlayFab SDK sends an HTTP request and calls back later. Only InvalidOperationException
        /// becomes an error callback; any other exception thrown by work reaches the caller.
        /// </summary>
        private static void Call<T>(Action<T> resultCallback, Action<PlayFabError> errorCallback, Func<PlayFabStandIn.Account, T> work, bool needsLogin = true)
        {
            string error = !PlayFabStandIn.NetworkAvailable ? "Could not resolve host: the network is unavailable"
                : needsLogin && PlayFabStandIn.LoggedIn == null ? "Must be logged in to call this method" : null;
            if (error == null)
            {
                T result;
                try
                {
                    result = work(PlayFabStandIn.LoggedIn);
                }
                catch (InvalidOperationException e)
                {
                    errorCallback(new PlayFabError { ErrorMessage = e.Message });
                    return;
                }
                resultCallback(result);
                return;
            }
            errorCallback(new PlayFabError { ErrorMessage = error });
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call(resultCallback, errorCallback, _ =>
            {
                bool created = !PlayFabStandIn.accounts.TryGetValue(request.CustomId, out var account);
                if (created && request.CreateAccount != true) throw new InvalidOperationException("User not found");
                account = PlayFabStandIn.LoggedIn = account ?? PlayFabStandIn.CreateAccount(request.CustomId);
                var info = request.InfoRequestParameters ?? new GetPlayerCombinedInfoRequestParams();
                return new LoginResult
                {
                    InfoResultPayload = new GetPlayerCombinedInfoResultPayload
                    {
                        AccountInfo = info.GetUserAccountInfo ? PlayFabStandIn.Info(account) : null,
                        UserData = info.GetUserData ? Records(account) : null,
                        UserVirtualCurrency = info.GetUserVirtualCurrency ? new Dictionary<string, int>(account.VirtualCurrency) : null,
                        PlayerStatistics = info.GetPlayerStatistics
                            ? account.Statistics.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList() : null,
                        UserInventory = info.GetUserInventory ? account.Inventory.ToList() : null,
                        TitleData = info.GetTitleData ? new Dictionary<string, string>(PlayFabStandIn.titleData) : null
                    }
                };
            }, false);
        }

        private static Dictionary<string, UserDataRecord> Records(PlayFabStandIn.Account account) =>
            account.Data.ToDictionary(p => p.Key, p => new UserDataRecord { Value = p.Value });

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, account => new GetUserDataResult { Data = Records(account) });

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, account =>
            {
                foreach (var pair in request.Data) account.Data[pair.Key] = pair.Value;
                return new UpdateUserDataResult();
            });

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, account =>
            {
                var found = request.PlayFabId == null ? account : PlayFabStandIn.accounts.Values.FirstOrDefault(a => a.PlayFabId == request.PlayFabId);
                return new GetAccountInfoResult { AccountInfo = PlayFabStandIn.Info(found ?? throw new InvalidOperationException("Account not found")) };
            });

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, account =>
            {
                if (string.IsNullOrEmpty(request.DisplayName) || request.DisplayName.Length < 3 || request.DisplayName.Length > 25)
                {
                    throw new InvalidOperationException("Invalid display name: it must be 3 to 25 characters long");
                }
                account.DisplayName = request.DisplayName;
                return new UpdateUserTitleDisplayNameResult { DisplayName = account.DisplayName };
            });

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, _ => new GetCatalogItemsResult { Catalog = CatalogOf(request.CatalogVersion).ToList() });

        /// <summary>
        /// A null version fails here, while PlayFab treats a null CatalogVersion as the title's
        /// primary catalog.
        /// </summary>
        private static List<CatalogItem> CatalogOf(string version) =>
            version == PlayFabStandIn.catalogVersion ? PlayFabStandIn.catalog : throw new InvalidOperationException($"Catalog version '{version}' not found");

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, account => new GetUserInventoryResult
            {
                Inventory = account.Inventory.ToList(),
                VirtualCurrency = new Dictionary<string, int>(account.VirtualCurrency)
            });

        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, account =>
            {
                var item = CatalogOf(request.CatalogVersion).FirstOrDefault(i => i.ItemId == request.ItemId)
                    ?? throw new InvalidOperationException($"Item '{request.ItemId}' not found in the catalog");
                if (!item.VirtualCurrencyPrices.TryGetValue(request.VirtualCurrency, out uint price) || price != request.Price)
                {
                    throw new InvalidOperationException("Wrong price: the item does not cost that");
                }
                Modify(account, request.VirtualCurrency, -request.Price);
                var instance = new ItemInstance { ItemId = item.ItemId, ItemClass = item.ItemClass, ItemInstanceId = Guid.NewGuid().ToString("N").Substring(0, 16) };
                account.Inventory.Add(instance);
                return new PurchaseItemResult { Items = new List<ItemInstance> { instance } };
            });

        private static ModifyUserVirtualCurrencyResult Modify(PlayFabStandIn.Account account, string currency, int amount)
        {
            account.VirtualCurrency.TryGetValue(currency, out int balance);
            if (balance + amount < 0) throw new InvalidOperationException("Insufficient funds");
            account.VirtualCurrency[currency] = balance + amount;
            return new ModifyUserVirtualCurrencyResult { VirtualCurrency = currency, Balance = balance + amount };
        }

        /// <summary>
        /// Always applied here, whereas PlayFab refuses client currency grants unless the title's
        /// settings allow them.
        /// </summary>
        public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, account => Modify(account, request.VirtualCurrency, request.Amount));

        public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, account => Modify(account, request.VirtualCurrency, -request.Amount));

        /// <summary>
        /// With no MaxResultsCount this returns up to 100 entries, and a larger count is not
        /// capped. PlayFab defaults to 10 and allows at most 100.
        /// </summary>
        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, _ => new GetLeaderboardResult
            {
                Leaderboard = PlayFabStandIn.accounts.Values.Where(a => a.Statistics.ContainsKey(request.StatisticName))
                    .OrderByDescending(a => a.Statistics[request.StatisticName])
                    .Take(request.MaxResultsCount ?? 100)
                    .Select((a, i) => new PlayerLeaderboardEntry { Position = i, PlayFabId = a.PlayFabId, DisplayName = a.DisplayName, StatValue = a.Statistics[request.StatisticName] })
                    .ToList()
            });

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, _ => new GetTitleDataResult
            {
                Data = PlayFabStandIn.titleData.Where(p => request.Keys == null || request.Keys.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value)
            });

        /// <summary>
        /// Accepts any update here, whereas PlayFab refuses client statistic writes unless the
        /// title allows them.
        /// </summary>
        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Call(resultCallback, errorCallback, account =>
            {
                request.Statistics.ForEach(s => account.Statistics[s.StatisticName] = s.Value);
                return new UpdatePlayerStatisticsResult();
            });
    }
}
