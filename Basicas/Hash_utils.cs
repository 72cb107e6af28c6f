/*
 * Returns 1 when Module1.busca_clave finds n in the table, otherwise 0.
 */
namespace Basicas
{
  public class Hash_utils
  {
    public static unsafe uint get_Hash_uint(Hash* hash, uint n)
    {
      return Module1.busca_clave(hash, n) != null ? 1u : 0u;
    }
  }
}
