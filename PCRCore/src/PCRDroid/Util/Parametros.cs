/*
 * Carries a radius and a GPS type as a simple pair of settable values.
 */
namespace PCRDroid.Util
{
    public class Parametros
    {
        public double Raio { get; set; }
        public string TipoGPS { get; set; }

        public Parametros() { }
        public Parametros(double raio, string tipoGPS)
        {
            Raio = raio;
            TipoGPS = tipoGPS;
        }
    }
}
