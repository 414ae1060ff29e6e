/*
 * Stores a place as decimal latitude and longitude plus an address, all read-only. CoordenadaDTO
 * keeps its coordinates as double instead.
 */
namespace PCRCore.DTO
{
    public class LocalDTO
    {
        public readonly decimal Latitude;
        public readonly decimal Longitude;
        public readonly string Endereco;

        public LocalDTO(decimal latitude, decimal longitude, string endereco)
        {
            Endereco = endereco;
            Latitude = latitude;
            Longitude = longitude;
        }
    }
}
