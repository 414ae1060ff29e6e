using Android.Content;
using Android.OS;
using Android.App;
using AndroidX.Core.Content;
using Firebase;
using PCRCore.BLL.Settings;
using PCRCore.Facades;
using PCRDroid.Implementacoes.Storage;
using Microsoft.AppCenter.Crashes;

namespace PCRDroid.Services
{
    /// <summary>
    /// Exported, with a high priority, so it receives the system boot broadcast; DirectBootAware
    /// lets it be delivered before the user unlocks the device.
    /// </summary>
    [BroadcastReceiver(
       Label = "CompletBootReceiver",
       Exported = true,
       Enabled = true,
       DirectBootAware = true)]
    [IntentFilter(
        new[] { "android.intent.action.BOOT_COMPLETED" },
        Priority = 1000)]
    public class CompletBootReceiver : BroadcastReceiver
    {
        private readonly string LogTag = typeof(CompletBootReceiver).FullName;

        public override void OnReceive(Context context, Intent intent)
        {
            Android.Util.Log.Info(LogTag, "CompletBootReceiver: Recebido evento de inicialização do sistema.");

            // The exported receiver can be sent other intents, so the action is checked again
            // here.
            if (intent.Action == "android.intent.action.BOOT_COMPLETED")
            {
                Android.Util.Log.Info(LogTag, "CompletBootReceiver: Sistema inicializado com sucesso. Preparando para iniciar o PCRService.");

                try
                {
                    // Firebase, settings and storage are set up first, since no app startup code
                    // has run after a boot.
                    FirebaseApp.InitializeApp(context);
                    SettingsManager.InicializaSettingsManager();
                    FacadeStorageProvider.Carrega(new StorageProviderImpl());

                    // Iniciando MyFirebaseMessagingService
                    Intent firebaseServiceIntent = new Intent(context, typeof(MyFirebaseMessagingService));
                    firebaseServiceIntent.SetAction("GPS_UPDATE");
                    context.StartService(firebaseServiceIntent);

                    // Criando e preenchendo o Intent para o serviço
                    Intent serviceIntent = new Intent(context, typeof(PCRService));
                    // This starts PCRService before the version check, which then starts it again;
                    // both starts carry the start action.
                    serviceIntent.SetAction(ConstantsAndroid.ACTION_START_SERVICE);
                    context.StartService(serviceIntent);

                    // Verificando versão do Android e iniciando o serviço adequadamente
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                    {
                        // Para Android 8.0 (API 26) ou superior
                        ContextCompat.StartForegroundService(context, serviceIntent);
                        Android.Util.Log.Info(LogTag, "CompletBootReceiver: Iniciando PCRService como ForegroundService devido à versão do Android (>= 8.0).");
                    }
                    else
                    {
                        // Para versões anteriores ao Android 8.0
                        context.StartService(serviceIntent);
                        Android.Util.Log.Info(LogTag, "CompletBootReceiver: Iniciando PCRService como serviço normal (versão do Android < 8.0).");
                    }

                    // The job wakes the device and keeps PCRService running when a device is stored.
                    JobIntentServiceBoot.EnqueueWork(context, intent);
                }
                catch (System.Exception ex)
                {
                    // Log de erro e rastreamento de exceções
                    Android.Util.Log.Error(LogTag, $"CompletBootReceiver: Falha ao iniciar o PCRService. Erro: {ex.Message}");
                    // Any start failure is only logged and reported; the boot broadcast does not
                    // retry it.
                    Crashes.TrackError(ex);
                }
            }
            else
            {
                Android.Util.Log.Warn(LogTag, "CompletBootReceiver: Recebido evento não relacionado ao boot completo. Ignorando.");
            }
        }
    }
}
