using Basicas;
using Xunit;

// Windows Forms en Mono quiere un hilo cada vez
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class PruebasBasicas
{
	[Fact]
	public void get_Hash_uint_busca_desde_n_mod_N_dando_la_vuelta()
	{
		const uint vacia = 0xFFFFFFFF;
		uint* casillas = stackalloc uint[] { 11, 13, vacia, 7 };
		Hash hash = new Hash { N = 4, n = 3, ppio = casillas };

		Assert.Equal(1u, Hash_utils.get_Hash_uint(&hash, 13));	// en su casilla, 13 % 4 = 1
		Assert.Equal(0u, Hash_utils.get_Hash_uint(&hash, 5));	// se para en la vacía
		Assert.Equal(1u, Hash_utils.get_Hash_uint(&hash, 11));	// desde la 3, da la vuelta
		casillas[2] = 6;
		Assert.Equal(0u, Hash_utils.get_Hash_uint(&hash, 9));	// llena y sin la clave
	}
}
