/*
 * Broadcast kinds and snack bar kinds, each with a default member at value 0.
 */
namespace PCRDroid.Enumeradores
{
    public enum EnumBroadcasts
    {
        Indefinido,
        ForegroundUp,
        ReiniciaFluxo,
        PCRException
    }

    public enum EnumSnackBar
    {
        Default,
        ServidorException,
        GPS,
        Internet
    }
}
