/*
 * The one implementation loaded into FacadeGPS; it receives each facade call unchanged.
 */
using PCRCore.DTO;

namespace PCRCore.Interfaces
{
    /// <summary>
    /// Platform location behind FacadeGPS.
    /// </summary>
    public interface IGPS
    {
        bool GPSEstaAtivo();
        bool StatusGPS();
        CoordenadaDTO GetLastLocationT();
        void ImprimiDadosGPS(double latitude, double longitude);
    }
}
