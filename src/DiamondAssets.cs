/*
 * Defines the in-app store catalogue for the Soomla store: one diamond currency, four diamond
 * packs bought with real money, one category and no virtual goods. GameManager creates an instance
 * and passes it to SoomlaStore.Initialize. The catalogue objects are static, so every instance
 * returns the same ones.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class DiamondAssets : IStoreAssets {

    /// <summary>
    /// The currency and every pack below share this id, and GameManager also uses it to grant the 5
    /// starting diamonds.
    /// </summary>
    public const string CURRENCY_ID = "diamond_currency_id";

	/// <summary>
	/// Market product ids, one per pack; each is paired with its price in that pack's
	/// PurchaseWithMarket.
	/// </summary>
	public const string ONE_PACK_PROD_ID = "diamonds_1_product_id";
	public const string TEN_PACK_PROD_ID = "diamonds_10_product_id";
	public const string THIRTY_PACK_PROD_ID = "diamonds_30_product_id";
	public const string HUND_PACK_PROD_ID = "diamonds_100_product_id";

	public static VirtualCurrency DIAMOND_CURRENCY = new VirtualCurrency(
		"Diamond",
		"Diamond Currency",
		CURRENCY_ID
	);

	// <-- Currency packs
	public static VirtualCurrencyPack ONE_DIAMOND_PACK = new VirtualCurrencyPack(
		"1 Diamonds", // name
		"1 diamond currency units",// description
		"diamond_1_ID", // item id
		1, // number of currencies in the pack
		CURRENCY_ID, // the currency associated with this pack
		new PurchaseWithMarket(ONE_PACK_PROD_ID, 0.99)
	);

	public static VirtualCurrencyPack TEN_DIAMOND_PACK = new VirtualCurrencyPack (
		"10 Diamonds", 
		"10 diamond currency units",
		"diamond_10_ID", 
		10, 
		CURRENCY_ID, 
		new PurchaseWithMarket(TEN_PACK_PROD_ID, 9.99)
	);

	public static VirtualCurrencyPack THIRTY_DIAMOND_PACK = new VirtualCurrencyPack (
		"30 Diamonds", 
		"30 diamond currency units",
		"diamond_30_ID", 
		30,
		CURRENCY_ID,
		new PurchaseWithMarket(THIRTY_PACK_PROD_ID, 29.99)
	);

	public static VirtualCurrencyPack HUND_DIAMOND_PACK = new VirtualCurrencyPack (
		"100 Diamonds", 
		"100 diamond currency units",
		"diamond_100_ID", 
		100, 
		CURRENCY_ID,
		new PurchaseWithMarket(HUND_PACK_PROD_ID, 99.99)
	);

	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General", new List<string>(new string[] { "GENERAL" })
	);

	/// <summary>
	/// Reports a constant catalogue version of 0.
	/// </summary>
	public int GetVersion(){
		return 0;
	}
	public VirtualCurrency[] GetCurrencies(){
		return new VirtualCurrency[] { DIAMOND_CURRENCY };
	}

	public VirtualGood[] GetGoods(){
		return new VirtualGood[]{};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks(){
		// Packs of 1, 10, 30 and 100 diamonds, all crediting CURRENCY_ID.
		return new[] {ONE_DIAMOND_PACK , TEN_DIAMOND_PACK, THIRTY_DIAMOND_PACK, HUND_DIAMOND_PACK};
	}

	public VirtualCategory[] GetCategories(){
		return new VirtualCategory[] { GENERAL_CATEGORY };
	}
}
