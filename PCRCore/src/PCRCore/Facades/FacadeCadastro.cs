/*
 * A static front over a storage provider that Carrega must set before any other call. Recuperar
 * and Remover name the stored entry by the runtime type name of T, so the same T always reaches
 * the same entry.
 */
using System;
using PCRCore.Interfaces;

namespace PCRCore.Facades
{
    public static class FacadeCadastro
    {
        private static IStorageProvider StorageProvider;
        private static DateTime ultimaAtualizacaoCidades = DateTime.MinValue;
        public static void Carrega(IStorageProvider storageProvider)
        {
            FacadeCadastro.StorageProvider = storageProvider;
        }

        public static bool Salvar<T>(T obj)
        {
            return StorageProvider.Salvar(obj);
        }

        public static T Recuperar<T>()
        {
            // Builds a throwaway instance of T only to read its type name, so T needs a public
            // parameterless constructor. For a generic such as List<DispositivoDTO> the name is
            // "List`1", without the argument type.
            var tipo = Activator.CreateInstance<T>().GetType();
            return StorageProvider.Recuperar<T>(tipo.Name);
        }

        public static bool Remover<T>()
        {
            var tipo = Activator.CreateInstance<T>().GetType();
            return StorageProvider.Remover<T>(tipo.Name);
        }
    }
}
