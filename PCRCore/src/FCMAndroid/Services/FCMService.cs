using System.Security.Authentication;
using Android.Gms.Extensions;
using Android.Webkit;
using Firebase;
using Firebase.Messaging;
using Newtonsoft.Json;

namespace FCMAndroid.Services;

public class FCMService
{
	/// <summary>
	/// GetToken yields a Java object; ToString gives the token string.
	/// </summary>
	public static async Task<string> AndroidToken()
	{
		var token = await FirebaseMessaging.Instance.GetToken();
		return token.ToString();
	}

}
