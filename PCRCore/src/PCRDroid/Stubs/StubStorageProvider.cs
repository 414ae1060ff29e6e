/*
 * Registers one lazily created StorageProviderImpl with FacadeStorageProvider. Repeated calls
 * reuse the same instance and register it again.
 */
using PCRCore.Facades;
using PCRDroid.Implementacoes.Storage;

namespace PCRDroid.Stubs
{
    internal static class StubStorageProvider
    {
        private static StorageProviderImpl myStorageProviderImpl;

        internal static void Carrega()
        {
            if (myStorageProviderImpl == null)
            {
                myStorageProviderImpl = new StorageProviderImpl();
            }

            FacadeStorageProvider.Carrega(myStorageProviderImpl);
        }
    }
}
