/*
 * Reads, adds to and subtracts from the player's virtual currency balances on PlayFab, with each
 * call wrapped in a promise that rejects with the server's error message. Currency codes travel as
 * the enum member's name and are parsed back from the server's reply, so server-side codes must
 * match CurrencyCode names.
 */
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;
using System;
using RSG;

public class CurrencyService
{

		#region CONSTRUCTOR

		public CurrencyService()
		{

		}

		#endregion

		#region PUBLIC

		public static Promise<Currency> GetCurrency(CurrencyCode currencyCode)
		{
				var promise = new Promise<Currency>();

				var req = new GetUserInventoryRequest();

				PlayFabClientAPI.GetUserInventory(req, result =>
				{
						try
						{
								// The balance comes from the full inventory call. A code missing
								// from the balances throws KeyNotFoundException here, which
								// rejects the promise.
								var currency = new Currency(currencyCode, result.VirtualCurrency[currencyCode.ToString()]);

								promise.Resolve(currency);
						}
						catch (Exception e)
						{
								promise.Reject(e);
						}
				}, error =>
				{
						promise.Reject(new Exception(error.ErrorMessage));
				});

				return promise;
		}

		public static Promise<Currency> SubstractCurrency(CurrencyCode currencyCode, int amount)
		{
				var promise = new Promise<Currency>();

				var req = new SubtractUserVirtualCurrencyRequest
				{
						VirtualCurrency = currencyCode.ToString(),
						Amount = amount
				};

				PlayFabClientAPI.SubtractUserVirtualCurrency(req, result =>
				{
						// Resolves with the balance the server reports after the change, not with
						// the requested amount.
						promise.Resolve(new Currency((CurrencyCode)Enum.Parse(typeof(CurrencyCode), result.VirtualCurrency), result.Balance));
				}, error =>
				{
						promise.Reject(new Exception(error.ErrorMessage));
				});

				return promise;
		}

		public static Promise<Currency> AddCurrency(CurrencyCode currencyCode, int amount)
		{
				var promise = new Promise<Currency>();

				var req = new AddUserVirtualCurrencyRequest
				{
						VirtualCurrency = currencyCode.ToString(),
						Amount = amount
				};

				PlayFabClientAPI.AddUserVirtualCurrency(req, result =>
				{
						promise.Resolve(new Currency((CurrencyCode)Enum.Parse(typeof(CurrencyCode), result.VirtualCurrency), result.Balance));
				}, error =>
				{
						promise.Reject(new Exception(error.ErrorMessage));
				});

				return promise;
		}

		public static List<Currency> CurrenciesFromPlayFabCurrencies(Dictionary<string, int> playFabCurrencies)
		{
				var currencies = new List<Currency>();

				// Each key must parse to a CurrencyCode, or the exception reaches the caller; the
				// order follows dictionary enumeration.
				foreach (var pair in playFabCurrencies)
						currencies.Add(new Currency((CurrencyCode)Enum.Parse(typeof(CurrencyCode), pair.Key), pair.Value));

				return currencies;
		}
		#endregion
}
