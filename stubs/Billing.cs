// Stand-in for the carriers' billing services: answers unpaid (cancelled) unless a test's own call makes it pay.
using System;

public static class Billing
{
	static bool _paying;

	public static void setPaying(bool paying) => _paying = paying;

	public static bool purchase(string payMethod, string productIdentifier)
	{
		Console.WriteLine("Billing: " + payMethod + " " + productIdentifier + " -> " + (_paying ? "paid" : "cancelled"));
		return _paying;
	}
}
