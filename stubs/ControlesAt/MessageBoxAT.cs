// Sustituto de MessageBoxAT de ControlesAt, la biblioteca de controles del fabricante, que no se puede obtener aquí.
// Solo el tipo: es el de MC.MessageBox, que nada llama.
namespace ControlesAt
{
	public class MessageBoxAT
	{
	}
}
