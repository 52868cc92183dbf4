/// <summary>
/// Record of one top-up order: the user, game, server and player it belongs to, its amount,
/// currency and game money, the chosen option, gateway and method, the order, transaction and
/// notify times, retry count, status codes and a free data string.
/// </summary>
public class TopupOrder
{
	public TopupOrder ()
	{
	}

	public long id { get; set; }

	public int type { get; set; }

	public long userId { get; set; }

	public int gameId { get; set; }

	public int serverId { get; set; }

	public long playerId { get; set; }

	public float amount { get; set; }

	public string currency { get; set; }

	public int gameMoney { get; set; }

	public int optionId { get; set; }

	public long orderTime { get; set; }

	public long transactionTime { get; set; }

	public long lastNotifyTime { get; set; }

	public int notifyStatus { get; set; }

	public int notifyRetryTimes { get; set; }

	public int orderStatus { get; set; }

	public string paymentGateway { get; set; }

	public string paymentMethod { get; set; }

	public string transactionId { get; set; }

	public int transactionStatus { get; set; }

	public string data { get; set; }
}
