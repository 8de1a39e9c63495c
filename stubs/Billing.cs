// Stand-in for the app store's billing, which can't be had here: every product answers unpaid.
// Only a test's own call adds to paid.
using System;
using System.Collections.Generic;

public static class Billing
{
	public static HashSet<string> paid = new();
	public static bool IsPaid(string product)
	{
		bool answer = paid.Contains(product);
		Console.WriteLine("store: " + product + (answer ? " paid" : " unpaid"));
		return answer;
	}
}
