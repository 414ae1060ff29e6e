using Android.Content;
using Android.Locations;
using PCRCore.DTO;
using PCRCore.Interfaces;
using PCRDroid.Services;
using PCRDroid.Util;

namespace PCRDroid.Implementacoes.GPS
{
    /// <summary>
    /// Android location for FacadeGPS: the GPS switch, the location permissions and the last
    /// known GPS position.
    /// </summary>
    public class GPSImpl : IGPS
    {
        private readonly Context context;

        public GPSImpl(Context context)
        {
            this.context = context;
        }

        public bool GPSEstaAtivo()
        {
            return GPSServico.GPSEstaAtivo();
        }

        public bool StatusGPS()
        {
            return Permissoes.StatusPermissaoGPS(context);
        }

        /// <summary>
        /// With no position known yet this gives the default coordinate (0, 0).
        /// </summary>
        public CoordenadaDTO GetLastLocationT()
        {
            var locationManager = (LocationManager)context.GetSystemService(Context.LocationService);
            var local = locationManager.GetLastKnownLocation(LocationManager.GpsProvider);
            return local == null ? new CoordenadaDTO() : new CoordenadaDTO(local.Latitude, local.Longitude);
        }

        public void ImprimiDadosGPS(double latitude, double longitude)
        {
            var local = GetLastLocationT();
            Android.Util.Log.Info("PCR", $"Posição {local}, PCR em {latitude}, {longitude}: {local.DistanciaKm(latitude, longitude)} km");
        }
    }
}
