/*
 * Describes one top-up offer from the server: its gateway and method, its price in a currency, the
 * game money it grants, and the id that links it to local purchase data.
 */
using System.Collections.Generic;

public class TopupOption
{
	public int id { get; set; }

	public int gameId { get; set; }

	public string gameCode { get; set; }

	public string paymentGateway { get; set; }

	public string paymentMethod { get; set; }

	public string currency { get; set; }

	public float amount { get; set; }

	public int money { get; set; }

	public int moneyToken { get; set; }

	public Dictionary<string, string> gateway { get; set; }

	public string productId { get; set; }

	public int gameOptionId { get; set; }

	public string displayText { get; set; }

	public int type { get; set; }


	/// <summary>
	/// Looked up through DataHelper by gameOptionId on every read, with no caching.
	/// </summary>
	public IapItem iapItem
	{
		get
		{
			IapItem item = DataHelper.GetIapItem(this.gameOptionId);
			return item;
		}
	}

}
