using System.Runtime.InteropServices;

// Estructuras nativas de los productos, con solo los miembros que se usan

unsafe struct Modulo
{
	public int inicio;	// 0 mientras el módulo no ha arrancado
	public char *nombre;
}

unsafe struct InfoRetrived
{
	public char *version;	// null si no se obtuvo nada
	public char *fecha;
}

[StructLayout(LayoutKind.Explicit)]
struct PerThreadData
{
	/// <summary>
	/// Offset in the native layout. Only inforet is read, and the bytes before it are unused here.
	/// </summary>
	[FieldOffset(272)] public InfoRetrived inforet;
}
