/*
 * Checks, with hand-built data, the hash lookup, file extension changes, the binary digit strings
 * and command-line splitting from the Basicas library. Each test builds its input in stack or
 * unmanaged memory and compares the results with managed strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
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
		// Four slots, with keys 11 and 13 at their home slots 3 and 1 and a 7 that was pushed into
		// slot 3. The assertions expect 1 for a key that is present and 0 for one that is absent.
		uint* casillas = stackalloc uint[] { 11, 13, vacia, 7 };
		Hash hash = new Hash { N = 4, n = 3, ppio = casillas };

		Assert.Equal(1u, Hash_utils.get_Hash_uint(&hash, 13));	// en su casilla, 13 % 4 = 1
		Assert.Equal(0u, Hash_utils.get_Hash_uint(&hash, 5));	// se para en la vacía
		Assert.Equal(1u, Hash_utils.get_Hash_uint(&hash, 11));	// desde la 3, da la vuelta
		// With no empty slot left, a search for 9 probes slots 1, 2, 3 and 0 and then gives up.
		casillas[2] = 6;
		Assert.Equal(0u, Hash_utils.get_Hash_uint(&hash, 9));	// llena y sin la clave
	}

	[Theory]
	[InlineData("foto.tif", "foto.mas", "foto.mast")]
	[InlineData("foto", "foto.mas", "foto.mast")]
	[InlineData("v1.0/foto", "v1.0/foto.mas", "v1.0/foto.mast")]	// punto a más de 4 del final
	public void extension_cambia_la_de_3_letras_o_anade(string nombre, string con3, string con4)
	{
		Assert.Equal(con3, Extension(nombre, f => _nogcVarios.extension(f, 'm', 'a', 's')));
		Assert.Equal(con4, Extension(nombre, f => _nogcVarios.extension4(f, 'm', 'a', 's', 't')));
	}

	static string Extension(string nombre, Action<IntPtr> cambia)
	{
		// The six extra zeros leave room for ".mast": "foto" plus 5 characters plus the terminator
		// makes 10 characters.
		fixed (char* f = (nombre + "\0\0\0\0\0\0").ToCharArray())
		{
			cambia((IntPtr)f);
			return new string(f);
		}
	}

	[Fact]
	public void cifras_binarias_de_la_menos_significativa()
	{
		byte* cifras = stackalloc byte[18];
		// 6 is binary 110, so writing it from the least significant bit gives "011".
		_nogcVarios.b16_str_rev(6, cifras);
		Assert.Equal("011", new string((sbyte*)cifras));
		Assert.Equal(6, _nogcVarios.str_b16_rev(cifras));
		_nogcVarios.b16_str_kcifras(6, cifras, 5);
		Assert.Equal("01100", new string((sbyte*)cifras));
		_nogcVarios.b16_str_kcifras(6, cifras, 0);
		Assert.Equal("0110000000000000", new string((sbyte*)cifras));
		// Mask 0xB is 1011: bits 0, 1 and 3 are written, and bit 2 shows as '-'.
		_nogcVarios.b16_str_mask(6, cifras, 0xB);
		Assert.Equal("01-0", new string((sbyte*)cifras));
		// Bit 2 and bits 4 to 15 take their value from 0xFFFF, which gives 0xFFF6.
		Assert.Equal(0xFFF6, _nogcVarios.str_b16_mask(cifras, 0xFFFF));	// '-' y lo que sigue, del defecto
	}

	[Fact]
	public void split_cmdline_y_unscape()
	{
		// The C# literal is uno "dos tres" cu\"atro; the split keeps the backslash, and unscape
		// then removes it.
		char** argv = Parte("uno \"dos tres\" cu\\\"atro");
		Assert.Equal(new[] { "uno", "dos tres", "cu\\\"atro" }, Cadenas(argv));
		_nogcVarios.unscape(argv[2]);
		Assert.Equal("cu\"atro", new string(argv[2]));
		// The string is a, backslash, NUL, X, Y; the trailing backslash becomes a NUL, and the
		// characters after it are left as they were.
		char* r = (char*)Marshal.StringToHGlobalUni("a\\\0XY");	// barra final; lo que sigue al fin queda
		_nogcVarios.unscape(r);
		Assert.Equal("a\0\0XY", new string(r, 0, 5));

		Assert.Equal(new[] { "a\"b c", "d" }, Cadenas(Parte("\"a\\\"b c\" d")));
		Assert.Equal(new[] { "x", "y" }, Cadenas(Parte(" \tx\n y \t")));

		// "a\\b\c" becomes "a\bc": a double backslash turns into one, and a lone backslash is
		// dropped.
		char* s = (char*)Marshal.StringToHGlobalUni("a\\\\b\\c");
		_nogcVarios.unscape_stop(s);
		Assert.Equal("a\\bc", new string(s));
	}

	static char** Parte(string linea)
	{
		return _nogcVarios.split_cmdline((char*)Marshal.StringToHGlobalUni(linea));
	}

	static string[] Cadenas(char** argv)
	{
		var r = new List<string>();
		for (; *argv != null; argv++)
			r.Add(new string(*argv));
		return r.ToArray();
	}
}
