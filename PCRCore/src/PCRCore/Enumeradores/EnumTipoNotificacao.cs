/*
 * Notification kinds with explicit values 0 to 2, which stay stable even if the members are
 * reordered.
 */
namespace PCRCore.Enumeradores
{
    public enum EnumTipoNotificacao
    {
        Geral = 0,
        AlertaPcr = 1,
        RetiraTopicRegiao = 2
    }
}
