/*
 * Generic keyed storage that saves, removes and retrieves objects; saving and removing return a
 * bool.
 */
namespace PCRCore.Interfaces
{
    public interface IStorageProvider
    {
        bool Salvar<T>(T obj);
        bool Salvar<T>(T obj, string key);
        bool Remover<T>(string key);
        T Recuperar<T>(string key);
    }
}
