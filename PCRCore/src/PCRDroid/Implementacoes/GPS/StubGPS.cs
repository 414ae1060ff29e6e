/*
 * Loads FacadeGPS with a GPSImpl for the given context and starts GPSServico as a plain or a
 * foreground service; stopping uses either the context passed in or the one kept by Carrega.
 */
using Android.Content;
using PCRCore.Facades;
using PCRDroid.Services;

namespace PCRDroid.Implementacoes.GPS
{
    /// <summary>
    /// Starts and stops the location service and loads FacadeGPS with the caller's context.
    /// </summary>
    public static class StubGPS
    {
        private static Context contexto;

        public static void Carrega(Context context, object arg1 = null, object arg2 = null, object arg3 = null)
        {
            // Only Carrega keeps the context, so Descarrega stops the service only after Carrega;
            // CarregaForegroundService leaves the kept context as it was.
            contexto = context;
            FacadeGPS.Carrega(new GPSImpl(context));
            context.StartService(new Intent(context, typeof(GPSServico)));
        }

        public static void CarregaForegroundService(Context context)
        {
            FacadeGPS.Carrega(new GPSImpl(context));
            context.StartForegroundService(new Intent(context, typeof(GPSServico)));
        }

        public static void Dispose(Context context)
        {
            context.StopService(new Intent(context, typeof(GPSServico)));
        }

        public static void Descarrega()
        {
            contexto?.StopService(new Intent(contexto, typeof(GPSServico)));
            // Clearing contexto makes a second call do nothing.
            contexto = null;
        }
    }
}
