/*
 * Wraps an internal Coordenada and exposes it through public latitude and longitude, forwarding
 * reads, writes, distance and text to that wrapped value. Every constructor assigns a newly built
 * or given Coordenada, so the accessors never meet a null field.
 */
namespace PCRCore.DTO
{
    public class CoordenadaDTO
    {
        private Coordenada coordenada;
        internal Coordenada Coordenada { get { return coordenada; } }

        public CoordenadaDTO()
        {
            coordenada = new Coordenada();
        }

        public CoordenadaDTO(double latitude, double longitude)
        {
            coordenada = new Coordenada(latitude, longitude);
        }

        internal CoordenadaDTO(Coordenada coordenada)
        {
            // Turns a null argument into a default Coordenada, keeping the wrapped field non-null.
            if (coordenada == null) coordenada = new Coordenada();
            this.coordenada = coordenada;
        }

        /// <summary>
        /// Latitude
        /// </summary>
        public double Latitude
        {
            get { return coordenada.Latitude; }
            set { coordenada.Latitude = value; }
        }

        /// <summary>
        /// Longitude
        /// </summary>
        public double Longitude
        {
            get { return coordenada.Longitude; }
            set { coordenada.Longitude = value; }
        }

        /// <summary>
        /// Calcula distância em Km de um ponto
        /// </summary>
        public double DistanciaKm(double latitude, double longitude)
        {
            // Goes through the internal property, which returns the same field, so the distance is
            // measured from the stored point.
            return Coordenada.DistanciaKm(latitude, longitude);
        }

        public override string ToString()
        {
            return coordenada.ToString();
        }
    }

}
