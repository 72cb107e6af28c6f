// Sustituto de BaseLabel de ControlesAt, la biblioteca de controles del fabricante, que no se puede obtener aquí.
// Etiqueta que se ajusta a su texto (partido en líneas a MaxWidth cuando es mayor que 0) y se coloca de modo que
// RefLocation caiga en TextAlign dentro de ella; se vuelve a colocar cada vez que cambia cualquiera de ellos.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlesAt
{
	public class BaseLabel: Label
	{
		private Point refLocation;
		private int maxWidth;
		private TwoDimAlignment alineacion;

		public Point RefLocation
		{
			get { return refLocation; }
			set { refLocation = value; coloca(); }
		}

		public int MaxWidth
		{
			get { return maxWidth; }
			set { maxWidth = value; coloca(); }
		}

		public new TwoDimAlignment TextAlign
		{
			get { return alineacion; }
			set { alineacion = value; coloca(); }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			coloca();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			coloca();
		}

		private void coloca()
		{
			Size tam;
			if (maxWidth > 0)
			{
				tam = TextRenderer.MeasureText(Text, Font, new Size(maxWidth, 0), TextFormatFlags.WordBreak);
				tam.Width = Math.Min(tam.Width, maxWidth);
			}
			else
				tam = TextRenderer.MeasureText(Text, Font);
			Size = tam;
			Location = new Point(refLocation.X - (int)(tam.Width * alineacion.Horizontal),
				refLocation.Y - (int)(tam.Height * alineacion.Vertical));
		}
	}
}
