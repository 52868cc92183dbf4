/*
 * Holds one SDK result: a type string matched against the constants below, an error code, and a
 * list of message strings, of which BralezaAccount parses the first as JSON.
 */
using System.Collections.Generic;

public class TPSDKResult
{
	public const string INIT = "init";
	public const string LOGIN = "login";
	public const string QUERY_INVENTORY = "queryInventory";
	public const string CHECK_INVENTORY = "checkInventory";
	public const string CONSUME = "consume";
	public const string PAYMENT = "payment";
	public const string GETTHIRDPARTYPRODUCTLIST = "GetThirdPartyProductList";
	public const string LOGOUT = "logout";
	public const string EXCEPTION = "exception";
	public const string RECORDING_VIDEO = "recordingVideo";
	public const string ACCOUNT_CHECK = "accountCheck";
	public const string EXIT = "exit";

	public string type { get; set; }
	public int errorCode { get; set; }
	public List<string> message { get; set; }

	public bool IsOK
	{
		get
		{
			// Zero and negative codes count as OK; for example, errorCode 0 gives true and 1 gives
			// false.
			return errorCode <= 0;
		}
	}
    public override string ToString()
    {
		// Prints the type and code, such as "login:0", and leaves out the messages.
		return string.Format("{0}:{1}", type, errorCode);
    }
}
