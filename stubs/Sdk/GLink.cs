// Stands in for the Naver GLink SDK (the in-game cafe community: floating widget and cafe home).
// There is no cafe here: starting the widget and opening the home only say so on the console.
using UnityEngine;

public class GLink
{
	static GLink _Instance;

	public static GLink sharedInstance()
	{
		if (_Instance == null)
		{
			_Instance = new GLink();
		}
		return _Instance;
	}

	public void startWidget()
	{
		Debug.Log("[GLink] widget started (no cafe on this device)");
	}

	public void executeHome()
	{
		Debug.Log("[GLink] cafe home: no cafe on this device");
	}
}
