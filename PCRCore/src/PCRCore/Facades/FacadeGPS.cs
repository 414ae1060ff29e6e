/*
 * Holds one IGPS in a static field and forwards each call to it unchanged, so shared code reaches
 * location through whatever implementation was last passed to Carrega.
 */
using PCRCore.DTO;
using PCRCore.Interfaces;

namespace PCRCore.Facades
{
    /// <summary>
    /// Carrega must run first; before that gps is null and these calls throw.
    /// </summary>
    public static class FacadeGPS
    {
        private static IGPS gps;

        /// <summary>
        /// A later call replaces the earlier implementation for every caller at once.
        /// </summary>
        public static void Carrega(IGPS gps)
        {
            FacadeGPS.gps = gps;
        }

        public static bool GPSEstaAtivo()
        {
            return gps.GPSEstaAtivo();
        }

        public static bool StatusGPS()
        {
            return gps.StatusGPS();
        }

        public static CoordenadaDTO GetLastLocationT()
        {
            return gps.GetLastLocationT();
        }

        public static void ImprimiDadosGPS(double latitude, double longitude)
        {
            gps.ImprimiDadosGPS(latitude, longitude);
        }
    }
}
