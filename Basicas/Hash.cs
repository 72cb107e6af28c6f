/*
 * Unmanaged value type holding two counts, a raw pointer and two private fields.
 */
namespace Basicas
{
  public unsafe struct Hash
  {
    public uint n;
    public uint N;
    public void* ppio;
    private uint umbral;
    private uint last_full;
  }
}
