/*
 * Measures kilometres from this point to another with the haversine formula, and prints the point
 * for logs.
 */
using System;
using System.Globalization;

namespace PCRCore.DTO
{
    /// <summary>
    /// A point in degrees; distances follow the great circle on a sphere of the Earth's mean radius.
    /// </summary>
    internal class Coordenada
    {
        private const double RaioTerraKm = 6371.0;

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public Coordenada() { }

        public Coordenada(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double DistanciaKm(double latitude, double longitude)
        {
            double dLat = Radianos(latitude - Latitude);
            double dLon = Radianos(longitude - Longitude);
            // a is the haversine of the central angle: for two equal points dLat and dLon are 0,
            // so a is 0 and so is the distance; one degree of latitude apart gives about 111.19
            // km.
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                     + Math.Cos(Radianos(Latitude)) * Math.Cos(Radianos(latitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return RaioTerraKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        private static double Radianos(double graus)
        {
            return graus * Math.PI / 180.0;
        }

        public override string ToString()
        {
            // Invariant culture keeps the decimal point a dot, so the comma only separates
            // latitude from longitude, even under pt-BR.
            return Latitude.ToString(CultureInfo.InvariantCulture) + ", " + Longitude.ToString(CultureInfo.InvariantCulture);
        }
    }
}
