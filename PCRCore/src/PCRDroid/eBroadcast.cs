/*
 * Broadcast kinds about nearness and distance to a place, with Indefinido as the zero default.
 */
namespace PCRDroid
{
    public enum eBroadcast
    {
        Indefinido,
        LigaAvisoPertoLocalAtual,
        DesligaAvisoPertoLocalAtual,
        DistanciaLocal
    }
}
