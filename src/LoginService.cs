/*
 * Signs the player in and builds the starting Game state from a single PlayFab login reply, and
 * separately authenticates with Google Play Games. The login asks PlayFab to bundle account info,
 * profile, statistics, user data, inventory, virtual currency and title data. Each part then goes
 * to the matching service converter, and any converter exception rejects the promise.
 */
using PlayFab.ClientModels;
using PlayFab;
using System;
using RSG;
using GooglePlayGames;
using System.Linq;

public static class LoginService 
{
	const string GoogleGamesSevicesLoginErrorMessage = "There's been and error login to Google Games Services!";
	#region PUBLIC

	public static Promise<Game> PlayFabCustomIDLogin(string customID = "")
	{
		var promise = new Promise<Game>();

		var titleData = new GetPlayerCombinedInfoRequestParams
		{
			GetUserAccountInfo = true,
			GetPlayerProfile = true,
			GetPlayerStatistics = true,
			GetUserData = true,
			GetUserInventory = true,
			GetUserVirtualCurrency = true,
			GetTitleData = true
		};

		// The account is keyed to this device's unique identifier and created on first login, so
		// the same device returns to the same account.
		var req = new LoginWithCustomIDRequest 
		{
			CreateAccount = true,
			CustomId = UnityEngine.SystemInfo.deviceUniqueIdentifier,
			InfoRequestParameters = titleData
		};

		PlayFabClientAPI.LoginWithCustomID(req, result => 
		{
			try
			{
				Game game = new Game();

				// Throws, and so rejects, when title data lacks the key PublisherDataService
				// builds.
				game.publisherData = PublisherDataService.PublisherDataFromPlayFabTitleData(result.InfoResultPayload.TitleData);
                game.player.user = UserService.UserFromPlayFabUserAccountInfo(result.InfoResultPayload.AccountInfo);

                if(result.InfoResultPayload.UserData != null)
                    game.player.data = PlayerDataService.PlayerDataFromPlayFabPlayerData(result.InfoResultPayload.UserData);

                // Takes the first currency in the balances; an empty balance dictionary throws
                // here and rejects the login.
                game.player.coins = CurrencyService.CurrenciesFromPlayFabCurrencies(result.InfoResultPayload.UserVirtualCurrency)[0];

                if(result.InfoResultPayload.PlayerStatistics != null && result.InfoResultPayload.PlayerStatistics.Count != 0)
                {
                    var score = StatisticService.StatisticsFromPlayFabStatisticValueList(result.InfoResultPayload.PlayerStatistics).FirstOrDefault(statistic => statistic.type == StatisticType.Score);
                    if(score != null)
                        game.player.highScore = score;
                }         

                game.player.inventory = InventoryService.InventoryFromPlayFabInventory(result.InfoResultPayload.UserInventory);

				promise.Resolve(game);
			}
			catch(Exception e)
			{
				promise.Reject(e);
			}
		}, error => 
		{
			promise.Reject(new Exception(error.ErrorMessage));
		});

		return promise;
	}

	public static Promise GoogleGamesServicesLogin()
	{
		Promise promise = new Promise();

		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate makes Play Games the Unity Social platform, so the Authenticate call below goes
		// to Google Play Games.
		PlayGamesPlatform.Activate();

		UnityEngine.Social.localUser.Authenticate ((bool success) => 
		{
			if (success) 
			{
				promise.Resolve();
			}
			else
			{
				promise.Reject(new Exception(GoogleGamesSevicesLoginErrorMessage)); 
			}
		});

		return promise;
	}

	#endregion
}
