using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Basicas;

static unsafe class Module1
{
  // Icono del programa (HICON): el programa no trae icono, es un marcador en blanco
  public static IntPtr MasterIcon = new Bitmap(32, 32).GetHicon();

  // Memoria nogc: no se mueve ni se recoge
  public static void* reserva_nogc(uint size)
  {
    // AllocHGlobal memory is not zeroed and is never freed here.
    return Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer();
  }

  // Casilla de la clave n en la Hash, o null; 0xFFFFFFFF marca una casilla vacía
  public static uint* busca_clave(Hash* hash, uint n)
  {
    uint N = hash->N;
    uint* ppio = (uint*)hash->ppio;
    uint j = N == 0 ? 0 : n % N;
    // Linear probing visits at most N slots, wrapping from the last slot to 0. With N == 0 the
    // loop never runs and ppio is not read.
    for (uint k = 0; k < N; k++, j = (j + 1) % N)
    {
      if (ppio[j] == 0xFFFFFFFF)
      {
        return null;
      }
      if (ppio[j] == n)
      {
        return ppio + j;
      }
    }
    return null;
  }
}
