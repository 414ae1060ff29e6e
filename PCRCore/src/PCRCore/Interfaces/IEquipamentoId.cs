/*
 * Supplies a device identifier string and leaves how it is obtained to the implementing class.
 */
namespace PCRCore.Interfaces
{
    public interface IEquipamentoId
    {
        string GetIdentificadorEquipamento();
    }
}
