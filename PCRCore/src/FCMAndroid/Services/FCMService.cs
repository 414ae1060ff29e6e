/*
 * Asynchronously fetches the current Firebase Cloud Messaging registration token from the
 * messaging instance and returns it as a string.
 */
using Android.Gms.Extensions;
using Firebase.Messaging;

namespace FCMAndroid.Services;

public class FCMService
{
	public static async Task<string> AndroidToken()
	{
		var token = await FirebaseMessaging.Instance.GetToken();
		return token.ToString();
	}

}
