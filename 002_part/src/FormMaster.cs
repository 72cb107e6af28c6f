using System.Windows.Forms;

// Ventana principal del programa
class FormMaster: Form
{
	static void Main(string[] args)
	{
	}
}
