using Android.App;
using Android.Content;
using Android.Util;
using Firebase.Messaging;
using Microsoft.AppCenter.Crashes;
using PCRCore.Util;
using PCRDroid.Implementacoes.GPS;
using PCRDroid.Stubs;

namespace PCRDroid
{
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" }), Service( Exported = false, DirectBootAware = true,Enabled=true) ]
    class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // Log entries use the PCRService type name as their tag.
        static readonly string TAG = typeof(PCRDroid.Services.PCRService).FullName;
        public override void OnMessageReceived(Firebase.Messaging.RemoteMessage message)
        {
	        // A location service that the open app already runs is left running.
	        bool gpsIniciado = PCRDroid.Services.GPSServico.IsStarted;
	        try
	        {
		        base.OnMessageReceived(message);
		        
		        Log.Info(TAG, "Recebi uma notificação");
		        
		        // A null message is reported to App Center and dropped before the location service
		        // is started.
		        if (message == null)
		        {
			        BaseAppCenter.AppCrash(new NullReferenceException(), "MyFirebaseMessagingService", "Notificação do firebase veio nulo");
			        return;
		        }
			    
		        // Otherwise the location foreground service runs only while this message is loaded
		        // and handled.
		        StubGPS.CarregaForegroundService(this);
	
		        Log.Info(TAG, "Carreguei gps pela OnMessageReceived");
			    
			    StubPushNotifications.Carregar(true);
			    
			    Log.Info(TAG, "Carreguei stubPushNotification");
			    
			    StubPushNotifications.ReceberMensagem(message, this);
			    
			    Log.Info(TAG, "Passe pelo receber messagem");
			    
			    // When a step above throws, the catch below stops the location service instead.
			    if (!gpsIniciado) StubGPS.Dispose(this);
			    
			    Log.Info(TAG, "Descarreguei GPS");
	        }
	        catch (Exception e)
	        {
		        // Failures are reported and logged, never rethrown out of OnMessageReceived.
		        Crashes.TrackError(e);
		        Log.Error(TAG,e.StackTrace);
		        if (!gpsIniciado) StubGPS.Dispose(this);
	        }
        }
        
        public  void SendNotificatios(string body, string Header)
        {
        }
    }
}
