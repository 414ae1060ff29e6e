/*
 * A background job that, when woken, decides whether to bring up the main PCR service. EnqueueWork
 * hands an intent to the JobIntentService queue. OnHandleWork then initializes settings, checks
 * whether a non-empty device list is stored, and only then starts PCRService with the start
 * action, as a foreground service from Android 8 on.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using Microsoft.AppCenter.Crashes;
using PCRDroid.Implementacoes.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PCRDroid.Services
{

    /// <summary>
    /// Exported but guarded by BIND_JOB_SERVICE, so only the system job scheduler can bind it.
    /// </summary>
    [Service(Exported =true, Name = "com.garrozo.pcr.JobIntentServiceBoot", Permission = "android.permission.BIND_JOB_SERVICE")]
    internal class JobIntentServiceBoot : JobIntentService
    {
        static Context contexto;

        public static void EnqueueWork(Context context, Intent work)
        {
            contexto = context;

            // Pragmatically specify the intent to be triggered.
            Java.Lang.Class jobServiceClass = Java.Lang.Class.FromType(typeof(JobIntentServiceBoot));

            // Call the JobIntentService to enqueue the work.
            EnqueueWork(context, jobServiceClass, 11211, work);
        }

        public Boolean ConsultaStatusStorageDispositivo()
        {
            try
            {
                var storageProviderImpl = new StorageProviderImpl();

                List<PCRCore.DTO.DispositivoDTO> listaDispositivos =
                       storageProviderImpl.Recuperar<List<PCRCore.DTO.DispositivoDTO>>(PCRCore.BLL.Settings.SettingsManager.Settings.KeyListaDispositivo);

                // True only for a stored list with at least one device. A missing list or any read
                // error counts as no device, which leaves PCRService stopped.
                if (listaDispositivos != null && listaDispositivos.Count() > 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }
        }

        //Somente acorda o device, ao acordar se o dispositivo estiver cadastrado faz o outro serviço ficar o "full time"
        protected override void OnHandleWork(Intent intent)
        {
            try
            {
                // In a process the system started just for this job no app code has set up the
                // settings yet.
                PCRCore.BLL.Settings.SettingsManager.InicializaSettingsManager();
                if (ConsultaStatusStorageDispositivo())
                {
                    Intent intentStart = new Intent(this, typeof(PCRService));
                    intentStart.SetAction(ConstantsAndroid.ACTION_START_SERVICE);

                    // From Android 8, a background start must use StartForegroundService, and the
                    // started service must then call StartForeground promptly; PCRService does so
                    // through VerificaDipositivo when it handles the start action.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                    {
                        StartForegroundService(intentStart);
                        Android.Util.Log.Info("PCR", "job >8 ");
                    }
                    else
                    {
                        StartService(intentStart);
                        Android.Util.Log.Info("PCR", "job <8");
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Android.Util.Log.Info("PCR", "job exception");
            }

        }
    }
}
