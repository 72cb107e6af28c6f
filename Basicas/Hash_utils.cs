using System;

namespace Basicas
{
  public class Hash_utils
  {
    public static unsafe uint get_Hash_uint(Hash* hash, uint n)
    {
      int r = (IntPtr)Module1.busca_clave(hash, n) != IntPtr.Zero ? 1 : 0;

      return (uint)r;
    }
  }
}
