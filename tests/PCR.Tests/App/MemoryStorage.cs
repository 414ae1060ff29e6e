using Newtonsoft.Json;
using PCRCore.Interfaces;

namespace PCR.Tests.App
{
    /// <summary>
    /// Storage kept in memory as JSON, as the app's storage keeps it, for the rules tested without a
    /// device.
    /// </summary>
    public class MemoryStorage : IStorageProvider
    {
        readonly Dictionary<string, string> valores = new Dictionary<string, string>();

        /// <summary>
        /// Makes every save fail, as a full or unwritable storage does.
        /// </summary>
        public bool FalharAoSalvar;

        public bool Salvar<T>(T obj) => Salvar(obj, typeof(T).Name);

        public bool Salvar<T>(T obj, string key)
        {
            if (FalharAoSalvar) return false;
            valores[key] = JsonConvert.SerializeObject(obj);
            return true;
        }

        public bool Remover<T>(string key) => valores.Remove(key);

        public T Recuperar<T>(string key) => valores.TryGetValue(key, out var json) ? JsonConvert.DeserializeObject<T>(json) : default(T);
    }
}
