// Stand-in for the app store's billing, which can't be had here: every product answers unpaid.
// Only a test's own call adds to paid.
using System;
using System.Collections.Generic;

public static class Billing
{
	public static HashSet<string> paid = new();
	public static bool IsPaid(string product)
	{
		Console.WriteLine("store: " + product + (paid.Contains(product) ? " paid" : " unpaid"));
		return paid.Contains(product);
	}
}
