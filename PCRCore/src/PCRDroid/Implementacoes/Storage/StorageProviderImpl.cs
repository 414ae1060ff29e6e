/*
 * Every call reopens the preferences file, and each write commits synchronously and returns
 * whether it was written.
 */
using Android.App;
using Android.Content;
using Newtonsoft.Json;
using PCRCore.Interfaces;

namespace PCRDroid.Implementacoes.Storage
{
    /// <summary>
    /// Keeps each value as JSON in the shared preferences file that Enums.FileName names. A key
    /// that is absent reads as default(T).
    /// </summary>
    public class StorageProviderImpl : IStorageProvider
    {
        private static ISharedPreferences Preferencias =>
            Application.Context.GetSharedPreferences(Enums.FileName.Compartilhar.ToString(), FileCreationMode.Private);

        public bool Salvar<T>(T obj)
        {
            // Without a key, the type's short name is the key: Salvar(x) for a type named X stores
            // under "X", so two types with the same name in different namespaces share one slot.
            return Salvar(obj, typeof(T).Name);
        }

        public bool Salvar<T>(T obj, string key)
        {
            var editor = Preferencias.Edit();
            editor.PutString(key, JsonConvert.SerializeObject(obj));
            return editor.Commit();
        }

        public bool Remover<T>(string key)
        {
            var editor = Preferencias.Edit();
            // Removing a key that is absent still commits.
            editor.Remove(key);
            return editor.Commit();
        }

        public T Recuperar<T>(string key)
        {
            string json = Preferencias.GetString(key, null);
            // Json.NET converts the stored JSON to T and throws when it does not fit, for example
            // a value saved as another type.
            return json == null ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }
    }
}
