/*
 * Server board of top-up offers grouped by payment method; FilterByPayments joins the groups of
 * the given methods in the order given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class TopupOptionBoard
{
	public TopupOptionBoard ()
	{
	}

	public int status { get; set; }

	public string note { get; set; }

	public Dictionary<string, List<TopupOption>> options { get; set; }

	public List<TopupOption> FilterByPayments (string[] payments)
	{
		if (Utils.IsEmpty<string> (payments)) {
			Log.Warn ("payments is null or empty!");
		}
		var result = new List<TopupOption> ();
		string[] array = payments;
		for (int i = 0; i < array.Length; i++) {
			var payment = array [i];
			// Single throws when no group has this payment key, so every requested method must be
			// present in options.
			var paymentOptions = this.options.Single (item => item.Key == payment).Value;
			result.AddRange (paymentOptions);
		}
		return result;
	}
}
