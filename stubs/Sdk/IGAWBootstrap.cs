// Stands in for the IGAWorks SDK start-up (IGAWBootstrap.Setup, the analytics/live-ops bootstrap).
// Nothing is sent anywhere here; Setup only says so on the console.
using UnityEngine;

public static class IGAWBootstrap
{
	public static void Setup()
	{
		Debug.Log("[IGAW] setup (no analytics on this device)");
	}
}
