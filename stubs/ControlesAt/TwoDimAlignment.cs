// Sustituto de TwoDimAlignment de ControlesAt, la biblioteca de controles del fabricante, que no se puede obtener aquí.
// Dónde cae el punto de referencia de una etiqueta dentro de ella, en fracciones de su ancho y de su alto
// (0 izquierda o arriba, 0.5 centro, 1 derecha o abajo).
namespace ControlesAt
{
	public struct TwoDimAlignment
	{
		public float Horizontal;
		public float Vertical;

		public TwoDimAlignment(float horizontal, float vertical)
		{
			Horizontal = horizontal;
			Vertical = vertical;
		}
	}
}
