using UnityEngine;

public class GLinkStatistics
{
 	public const string kCurrencyNone = "NONE";
	public const string kCurrencyWon  = "WON";
	public const string kCurrencyDollar  = "DOLLAR";
	
	public const string kMarketNone = "NONE";
	public const string kMarketOne = "ONE";
	public const string kMarketGoogle = "GOOGLE";
	public const string kMarketApple = "APPLE";
	
	static IGLinkStatistics glinkStatistics = null;
	public static IGLinkStatistics sharedInstance()
	{
		if (null == glinkStatistics)
		{
#if UNITY_EDITOR
#elif UNITY_ANDROID
			glinkStatistics = new GLinkStatisticsAndroid();
#elif UNITY_IPHONE
			glinkStatistics = new GLinkStatisticsiOS();
#endif
		}		
		
		return glinkStatistics;
	}
}



// 아이폰 통계 sdk
public class GLinkStatisticsiOS : IGLinkStatistics
{
	public GLinkStatisticsiOS()
	{
		
	}
		
	public void sendNewUser(string gameUserId, string market)
	{
	}
	
	public void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market)
	{
	}
}

// 안드로이드 통계 sdk
public class GLinkStatisticsAndroid : IGLinkStatistics
{
	public GLinkStatisticsAndroid()
	{
	}

	public void sendNewUser(string gameUserId, string market)
	{
#if UNITY_ANDROID
		AndroidJavaClass permission = new AndroidJavaClass("com.naver.glink.android.sdk.Statistics");
		permission.CallStatic("sendNewUser", gameUserId, market);
#endif
	}

	public void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market)
	{
#if UNITY_ANDROID
		AndroidJavaClass permission = new AndroidJavaClass("com.naver.glink.android.sdk.Statistics");
		permission.CallStatic("sendPayUser", gameUserId, pay, productCode, currency, market);
#endif
	}
}
