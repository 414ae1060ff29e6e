/*
 * Checks and requests the coarse and fine location permissions together.
 */
using Android.App;
using Android.Content;

namespace PCRDroid.Util
{
    public static class Permissoes
    {
        /// <summary>
        /// Returns true only when both location permissions are granted. The result is also kept in
        /// gpsPermitido.
        /// </summary>
        public static bool StatusPermissaoGPS(Context activity)
        {
            gpsPermitido = true;
            foreach (var item in PermissionsLocation)
            {
                gpsPermitido &= (activity.CheckSelfPermission(item) == Android.Content.PM.Permission.Granted);
            }
            return gpsPermitido;
        }

        public static void AutorizaGPS(Activity activity)
        {
            // Asks for both permissions with request code 0; the answer arrives in the activity's
            // permission callback.
            activity.RequestPermissions(PermissionsLocation, 0);
        }

        static string[] PermissionsLocation = { Android.Manifest.Permission.AccessCoarseLocation, Android.Manifest.Permission.AccessFineLocation };
        static readonly string[] permissaoLigacao = { Android.Manifest.Permission.CallPhone };

        private static bool gpsPermitido;
    }
}
