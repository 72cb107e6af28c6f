// Sustituto de los productos (Aerotri, Digi3D...), programas aparte que no se pueden obtener aquí:
// su inicio solo espera hasta que se interrumpe su hilo.
using System.Threading;

static class Producto
{
	static void Main(string[] args)
	{
		try
		{
			Thread.Sleep(Timeout.Infinite);
		}
		catch (ThreadInterruptedException)
		{
		}
	}
}
