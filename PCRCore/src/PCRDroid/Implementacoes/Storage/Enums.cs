/*
 * File name choices nested in a static holder, with Indefinido as the zero default.
 */
namespace PCRDroid.Implementacoes.Storage
{
    public static class Enums
    {
        public enum FileName
        {
            Indefinido,
            Compartilhar
        }
    }
}
