/*
 * Wraps the platform storage provider set by Carrega behind one static lock, so reads, writes and
 * removals from different threads never interleave. Calls without a key use typeof(T).Name, for
 * example PCREmAtendimento for that class. Salvar<T>(obj) passes no key and leaves the choice of
 * key to the provider. Carrega must run before any other method, or the provider field is null.
 */
using System;
using PCRCore.Interfaces;
using Microsoft.AppCenter.Crashes;

namespace PCRCore.Facades
{
    public static class FacadeStorageProvider
    {
        /// <summary>
        /// Shared by every method, so at most one storage call runs at a time.
        /// </summary>
        private static Object objLock = new Object();

        private static IStorageProvider StorageProvider;

        public static void Carrega(IStorageProvider storageProvider)
        {
            StorageProvider = storageProvider;
        }

        public static bool Salvar<T>(T obj)
        {
            lock (objLock)
            {
                return StorageProvider.Salvar(obj);
            }
        }

        public static bool Salvar<T>(T obj, string key)
        {
            lock (objLock)
            {
                return StorageProvider.Salvar(obj, key);
            }
        }

        public static T Recuperar<T>(string key)
        {
            lock (objLock)
            {
                return StorageProvider.Recuperar<T>(key);
            }
        }

        /// <summary>
        /// Only this keyless read catches errors: it reports them to App Center and returns
        /// default(T), which is null for classes and false for bool. The other methods let provider
        /// exceptions reach the caller.
        /// </summary>
        public static T Recuperar<T>()
        {
            lock (objLock)
            {
                try
                {
                    string key = typeof(T).Name;

                    return StorageProvider.Recuperar<T>(key);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                    return default(T);
                }
            }
        }

        public static bool Remover<T>(string key)
        {
            lock (objLock)
            {
                return StorageProvider.Remover<T>(key);
            }
        }

        public static bool Remover<T>()
        {
            lock (objLock)
            {
                string key = typeof(T).Name;

                return StorageProvider.Remover<T>(key);
            }
        }

        /// <summary>
        /// Returns false without writing when nothing is stored. Otherwise the remove and save
        /// happen under one lock, and the save's result is returned.
        /// </summary>
        public static bool Atualizar<T>(T obj)
        {
            lock (objLock)
            {
                string key = typeof(T).Name;

                var objSalvo = StorageProvider.Recuperar<T>(key);

                if (objSalvo == null) return false;

                StorageProvider.Remover<T>(key);

                // Saves through the keyless overload, so the key it writes under is the provider's
                // choice.
                return StorageProvider.Salvar<T>(obj);
            }
        }
    }
}
