// Stand-in for the Soomla store (Soomla.Store), the diamond store of the phone's market: a billing
// service, so a plain replacement. Balances are real and kept in a small file in
// Application.persistentDataPath, as the store keeps them on a phone. The market answers unpaid:
// BuyItem gives nothing, unless a test's own call has made the market pay.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem
	{
		public string Name { get; private set; }
		public string Description { get; private set; }
		public string ItemId { get; private set; }

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchaseType { }

	public class MarketItem
	{
		public string ProductId { get; set; }
		public double Price { get; set; }
		/// <summary>The market's own price text; empty with no market to ask.</summary>
		public string MarketPriceAndCurrency { get; set; } = string.Empty;
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem { get; private set; }

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem { ProductId = productId, Price = price };
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType { get; private set; }

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount { get; private set; }
		public string CurrencyItemId { get; private set; }

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory
	{
		public string Name { get; private set; }
		public List<string> GoodItemIds { get; private set; }

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	public delegate void MarketPurchaseHandler(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra);
	public delegate void CurrencyBalanceChangedHandler(VirtualCurrency virtualCurrency, int balance, int amountAdded);

	public static class StoreEvents
	{
		public static MarketPurchaseHandler OnMarketPurchase = delegate { };
		public static CurrencyBalanceChangedHandler OnCurrencyBalanceChanged = delegate { };
	}

	public static class StoreInfo
	{
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
		public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
	}

	public static class SoomlaStore
	{
		public static void Initialize(IStoreAssets assets)
		{
			// Only currencies and currency packs are kept, and goods, categories and the version
			// are never read, while the real store registers all the assets.
			StoreInfo.Currencies = assets.GetCurrencies().ToList();
			StoreInfo.CurrencyPacks = assets.GetCurrencyPacks().ToList();
			StoreInventory.Load();
		}
	}

	public static class StoreInventory
	{
		const string FILE = "store_balances.json";
		static Dictionary<string, int> balances = new Dictionary<string, int>();

		/// <summary>Whether the market takes the payment; only a test sets it.</summary>
		internal static bool marketPays;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, FILE); } }

		internal static void Load()
		{
			balances = File.Exists(FilePath) ? JsonMapper.ToObject<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
		}

		public static int GetItemBalance(string itemId)
		{
			// An unknown id gives 0 here, while the real StoreInventory throws
			// VirtualItemNotFoundException.
			return balances.TryGetValue(itemId, out var balance) ? balance : 0;
		}

		public static void GiveItem(string itemId, int amount)
		{
			var pack = StoreInfo.CurrencyPacks.FirstOrDefault(p => p.ItemId == itemId);
			if (pack != null)
			{
				Change(pack.CurrencyItemId, pack.CurrencyAmount * amount);
			}
			else
			{
				Change(itemId, amount);
			}
		}

		public static void TakeItem(string itemId, int amount)
		{
			Change(itemId, -amount);
		}

		/// <summary>Asks the market for the pack; with no payment nothing is given.</summary>
		public static void BuyItem(string itemId)
		{
			var pack = StoreInfo.CurrencyPacks.FirstOrDefault(p => p.ItemId == itemId);
			Debug.Log("Market: " + itemId + (marketPays ? " paid" : " not paid"));
			if (pack == null || !marketPays) return;
			GiveItem(itemId, 1);
			StoreEvents.OnMarketPurchase(pack, string.Empty, new Dictionary<string, string>());
		}

		static void Change(string itemId, int amount)
		{
			var balance = GetItemBalance(itemId) + amount;
			balances[itemId] = balance;
			File.WriteAllText(FilePath, JsonMapper.ToJson(balances));
			var currency = StoreInfo.Currencies.FirstOrDefault(c => c.ItemId == itemId) ?? new VirtualCurrency(itemId, string.Empty, itemId);
			StoreEvents.OnCurrencyBalanceChanged(currency, balance, amount);
		}
	}
}
