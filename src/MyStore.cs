/*
 * Loads a tab-separated catalogue from Resources into one dictionary keyed by kind and item, with
 * a level suffix for accessories, and sets each product's stock from PlayerPrefs. Coins are the
 * stock of the currency_coin1 product. A purchase goes through Pay, which checks and lowers that
 * stock, and then a Give method writes the owned count back. Accessory ownership is kept per bike
 * under separate keys, while the catalogue holds one shared product per accessory and level.
 * getByteSave and setByte copy all of this to and from bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlbeTix.Store;
using UnityEngine;

/// <summary>
/// The store: the catalogue in Resources "Store/Products", coins, and what the player owns, kept in
/// PlayerPrefs ("Stock_{product}"). Products priced 0 are owned from the start.
/// </summary>
public class MyStore
{
	static MyStore _instance;

	Dictionary<string, Product> _products = new Dictionary<string, Product>();

	public static MyStore Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MyStore();
				_instance.Load();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Each line is tab-separated: kind, item, currency name and comma-separated prices, plus a
	/// PayId slot and a price text for iap lines. Blank lines, short lines and lines starting with
	/// # are skipped.
	/// </summary>
	void Load()
	{
		TextAsset catalogue = (TextAsset)Resources.Load("Store/Products", typeof(TextAsset));
		foreach (string line in catalogue.text.Split('\n'))
		{
			string[] f = line.Trim().Split('\t');
			if (f.Length < 4 || f[0].StartsWith("#"))
				continue;
			// An item of * stands for every eDriver that has no driver_ entry yet, so named driver
			// lines must come before it.
			IEnumerable<string> items = f[1] == "*" ? Enum.GetNames(typeof(eDriver)).Where(d => !_products.ContainsKey("driver_" + d)) : new[] { f[1] };
			string[] prices = f[3].Split(',');
			foreach (string item in items)
			{
				for (int level = 0; level < prices.Length; level++)
				{
					// Any kind other than car, driver or iap becomes an accessory.
					Product p = f[0] == "car" ? new ProductCar() : f[0] == "driver" ? new ProductDriver() : f[0] == "iap" ? new ProductIAP() : (Product)new ProductAccesory();
					p.description = item;
					p.Price.Currency = (eCurrency)Enum.Parse(typeof(eCurrency), f[2]);
					p.Price.Quantity = int.Parse(prices[level]);
					if (f[0] == "iap")
					{
						// Enum.Parse and int.Parse throw on text they do not know, and an iap line
						// needs six fields.
						p.Price.StoreId = (eStoreId)Enum.Parse(typeof(eStoreId), item);
						((ProductIAP)p).PayIdSlot = int.Parse(f[4]);
						((ProductIAP)p).LocalizedPriceString = f[5];
					}
					// Accessories get a level suffix: one price gives accesory_X_0, and three
					// prices give accesory_X_1 to accesory_X_3. Other kinds get no suffix, so when
					// a line has several prices only the last is kept.
					_products[f[0] + "_" + item + (f[0] == "accesory" ? "_" + (prices.Length > 1 ? level + 1 : 0) : "")] = p;
				}
			}
		}
		// Coins are not in the catalogue; their balance is this product's stock.
		_products["currency_" + eCurrency.coin1] = new ProductCurrency { description = eCurrency.coin1.ToString() };
		foreach (KeyValuePair<string, Product> p in _products)
		{
			// Saved stock wins; without it a product priced 0 starts at 1, meaning owned, and
			// priced products, coins and IAP start at 0.
			p.Value.stock = PlayerPrefs.GetInt("Stock_" + p.Key, p.Value is ProductCurrency || p.Value.Price.Quantity > 0 || p.Value is ProductIAP ? 0 : 1);
		}
	}

	/// <summary>
	/// Updates the product in memory and in PlayerPrefs together; an unknown key throws.
	/// </summary>
	void SetStock(string pKey, int pStock)
	{
		_products[pKey].stock = pStock;
		PlayerPrefs.SetInt("Stock_" + pKey, pStock);
	}

	static string AccesoryKey(eBike pBike, eAccesory pAccesory, int pIndex)
	{
		return "accesory_" + pAccesory + "_" + pIndex;
	}

	public ProductCar FindCar(eBike pBike)
	{
		return (ProductCar)_products["car_" + pBike];
	}

	public ProductDriver FindDriver(eDriver pDriver)
	{
		return (ProductDriver)_products["driver_" + pDriver];
	}

	public ProductIAP FindProduct(eStoreId pId)
	{
		return (ProductIAP)_products["iap_" + pId];
	}

	public ProductCurrency FindCurrency(eCurrency pCurrency)
	{
		return (ProductCurrency)_products["currency_" + pCurrency];
	}

	/// <summary>
	/// A bike's paint (index 0) or upgrade level (1 to 3); whether it is bought is kept per bike.
	/// </summary>
	public ProductAccesory FindAccesory(eBike pBike, eAccesory pAccesory, int pIndex)
	{
		ProductAccesory product = (ProductAccesory)_products[AccesoryKey(pBike, pAccesory, pIndex)];
		// The stock is read again from the per-bike key on every call, for example
		// Stock_{bike}_accesory_X_2, so the shared product shows the last bike asked about.
		product.stock = PlayerPrefs.GetInt("Stock_" + pBike + "_" + AccesoryKey(pBike, pAccesory, pIndex), 0);
		return product;
	}

	public void GiveCoins(int pQuantity, eCurrency pCurrency)
	{
		SetStock("currency_" + pCurrency, FindCurrency(pCurrency).stock + pQuantity);
	}

	public void GiveCar(eBike pBike)
	{
		SetStock("car_" + pBike, 1);
	}

	public void GiveDriver(eDriver pDriver)
	{
		SetStock("driver_" + pDriver, 1);
	}

	public void GiveAccesory(eBike pBike, eAccesory pAccesory, int pIndex)
	{
		PlayerPrefs.SetInt("Stock_" + pBike + "_" + AccesoryKey(pBike, pAccesory, pIndex), 1);
	}

	/// <summary>
	/// Takes the price from the currency when there is enough of it.
	/// </summary>
	bool Pay(int pQuantity, eCurrency pCurrency)
	{
		ProductCurrency currency = FindCurrency(pCurrency);
		if (currency.stock < pQuantity)
			return false;
		SetStock("currency_" + pCurrency, currency.stock - pQuantity);
		return true;
	}

	public void BuyCar(eBike pBike, int pQuantity, eCurrency pCurrency, Action<TransactionVirtual, bool> pCallback)
	{
		bool paid = Pay(pQuantity, pCurrency);
		if (paid)
			GiveCar(pBike);
		// The transaction, which carries only the price, is passed only on success; otherwise it
		// is null.
		pCallback(paid ? new TransactionVirtual { price = pQuantity } : null, paid);
	}

	public void BuyDriver(eDriver pDriver, int pQuantity, eCurrency pCurrency, Action<TransactionVirtual, bool> pCallback)
	{
		bool paid = Pay(pQuantity, pCurrency);
		if (paid)
			GiveDriver(pDriver);
		pCallback(paid ? new TransactionVirtual { price = pQuantity } : null, paid);
	}

	public void BuyAccesory(eBike pBike, eAccesory pAccesory, int pIndex, Action<bool> pCallback)
	{
		Price price = FindAccesory(pBike, pAccesory, pIndex).Price;
		bool paid = Pay(price.Quantity, price.Currency);
		if (paid)
			GiveAccesory(pBike, pAccesory, pIndex);
		pCallback(paid);
	}

	/// <summary>
	/// A real-money purchase through the payment tool; the product is given only when it is paid.
	/// </summary>
	public void BuyIAPProduct(eStoreId pId, Action<bool> pCallback)
	{
		ProductIAP product = FindProduct(pId);
		MyAdAndPayTool.Purchase(MyAdAndPayTool.PayId[product.PayIdSlot], (string payId) =>
		{
			// The stock counts purchases; on failure nothing is stored.
			SetStock("iap_" + pId, product.stock + 1);
			pCallback(true);
		}, (string payId) => pCallback(false));
	}

	public bool GetIapBought()
	{
		return _products.Values.OfType<ProductIAP>().Any(p => p.stock > 0);
	}

	/// <summary>
	/// Whether the player has bought any bike, with coins or money.
	/// </summary>
	public bool GetAnyBikeBought()
	{
		// Cars priced 0 are owned from the start and do not count.
		return _products.Values.OfType<ProductCar>().Any(p => p.stock > 0 && p.Price.Quantity > 0);
	}

	/// <summary>
	/// Everything the store keeps, as "key=value" lines.
	/// </summary>
	public byte[] getByteSave()
	{
		StringBuilder save = new StringBuilder();
		foreach (KeyValuePair<string, Product> p in _products)
			save.Append("Stock_" + p.Key + "=" + p.Value.stock + "\n");
		// Per-bike accessory lines are written for every bike and every accessory key, with 0
		// where nothing was bought.
		foreach (eBike bike in Enum.GetValues(typeof(eBike)))
			foreach (string key in _products.Keys.Where(k => k.StartsWith("accesory_")))
				save.Append("Stock_" + bike + "_" + key + "=" + PlayerPrefs.GetInt("Stock_" + bike + "_" + key, 0) + "\n");
		return Encoding.UTF8.GetBytes(save.ToString());
	}

	public void setByte(byte[] pData)
	{
		// Each key=value line goes straight into PlayerPrefs, then the catalogue is reloaded so
		// stocks are read back from them; a line without = or without a number throws.
		foreach (string line in Encoding.UTF8.GetString(pData).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = line.Split('=');
			PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
		}
		_products.Clear();
		Load();
	}
}
