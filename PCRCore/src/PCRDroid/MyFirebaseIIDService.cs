/*
 * Reacts to Firebase instance-ID token refreshes by reading the new token, passing it to the
 * push-notification stub, logging it, and then asking the stub to update server-side data.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Firebase.Iid;
using PCRDroid.Stubs;

namespace PCRDroid
{
    /// <summary>
    /// The intent filter binds this exported service to instance-ID events, so the system calls
    /// OnTokenRefresh when the token changes.
    /// </summary>
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" }), Service(Exported = true) ]
    class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        private const string TAG = "MyFirebaseIIDService";
        
        public override void OnTokenRefresh()
        {
            string refreshedToken = FirebaseInstanceId.Instance.Token;

            StubPushNotifications.AtualizaToken(refreshedToken);
            
            Log.Debug(TAG, $"Refreshed token: " + refreshedToken);
            SendRegistrationToServer(refreshedToken);
        }

        void SendRegistrationToServer(string token)
        {
          StubPushNotifications.AtualizaDadosServidor();
        }
    }
}
