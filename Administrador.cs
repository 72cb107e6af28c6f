/*
 * A process viewer window that lists one row per thread, each with an icon, a name, status text
 * and a close button. agrega appends rows, and actualiza finds a row by thread id and sets its
 * status and its button state from a cerrar code. Clicking a button passes the row's thread id and
 * grado to the delegate given to the constructor. Closing the window only hides it, so the same
 * instance keeps its rows. The button captions come from textocierra and textofuerza, which
 * etiquetas sets.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


class Administrador: Form
{
	// Grupo de cada thread
	private class grupothread: ContainerControl
	{
		public int ThreadId;
		public Label lblicono;
		public Label lblnombre;
		public Label lblestado;
		public Button botcerrar;
		public CerrarProceso_delegate avisa_cerrar;
		/// <summary>
		/// Holds 0 for a plain close, or cerrar minus 2 when __actualiza gets a cerrar of 3 or
		/// more; it is sent with the click.
		/// </summary>
		public int grado;

		public unsafe grupothread(IntPtr image, char *nombre)
		{
			lblicono   = new Label();
			lblnombre   = new Label();
			lblestado   = new Label();
			botcerrar   = new Button();
			grado = 0;

			lblicono.Image   = Bitmap.FromHicon(image);
			lblicono.Location = new Point(0,  2);
			lblicono.Size   = new Size(20, 20);
			lblicono.TabIndex   = 0;
			
			lblnombre.Location   = new Point(28,  0);
			lblnombre.Size   = new Size(92,  24);
			lblnombre.TabIndex   = 1;
			lblnombre.TextAlign   = ContentAlignment.MiddleCenter;
			if (nombre != null)
		    	lblnombre.Text   = new string(nombre);
			else
			    	lblnombre.Text   = "";


		    	lblestado.Location   = new Point(120,  -4);
		    	lblestado.Size   = new Size(220,  34);
			lblestado.TabIndex   = 2;
			lblestado.TextAlign   = ContentAlignment.MiddleCenter;
		    	lblestado.Text   = "";

			botcerrar.Location   = new Point(340,  2);
	    		botcerrar.Size   = new Size(80,  20);
			botcerrar.TextAlign   = ContentAlignment.MiddleCenter;
		    	botcerrar.Text   = "Cerrar";
			botcerrar.FlatStyle   = FlatStyle.Popup;
			botcerrar.BackColor = Color.FromArgb(-1580844);
			botcerrar.TabIndex   = 3;
			botcerrar.Click += botcerrar_Click;
			// Keeps the button color in step with its enabled state.
			botcerrar.EnabledChanged += botcerrar_EnabledChanged;

			Size = new Size(420,  28);
			// Add the controls to the form.
			Controls.Add(lblicono);
			Controls.Add(lblnombre);
			Controls.Add(lblestado);
			Controls.Add(botcerrar);
		}

		public void		botcerrar_Click(object sender, EventArgs e)
		{
		        // A click does nothing until avisa_cerrar is set; agrega sets it to
		        // cierre_forzado.
		        if (avisa_cerrar != null)
    			    avisa_cerrar(ThreadId, grado);
		}

		public void		botcerrar_EnabledChanged(object sender, EventArgs e)
		{
			if (botcerrar.Enabled)
			{
				botcerrar.BackColor = Color.FromArgb(-1580844);
			}
			else
			{
				botcerrar.BackColor = Color.FromArgb(-1514018);
			}
		}
	}

	public delegate	void		CerrarProceso_delegate(int ThreadId, int grado);
	private	CerrarProceso_delegate	parent_cierra;
	/// <summary>
	/// Grows by one entry in each agrega call, with n counting the rows.
	/// </summary>
	private	grupothread		[]grupos;
	private	uint			n;
	private	static Font		TextoBold;
	private	static Font		TextoFuerzaBold;

	private string textocierra;
	private string textofuerza;

	public Administrador(CerrarProceso_delegate _delegado) {
		parent_cierra = _delegado;
		// These fonts are static yet are recreated by every constructor call.
		TextoBold = new Font("Microsoft Sans Serif", 9.25f, FontStyle.Bold);
		TextoFuerzaBold = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);

		InitializeComponent();

		//Icono
		Icon = Icon.FromHandle(Module1.MasterIcon);

		n = 0;
		AcceptButton = null;
		colores();
	}

	public		unsafe void	agrega(int Id, IntPtr image, char *nombre)
	{
		grupothread grupo = new grupothread(image, nombre);
		grupo.ThreadId = Id;
		grupo.avisa_cerrar = cierre_forzado;
		// Rows stack 32 pixels apart from y 8, so the third row (n == 2) lands at y 72.
		grupo.Location = new Point(10,  8 + 32 * (int)n);
		Controls.Add(grupo);
		Array.Resize(ref grupos, (int)n + 1);
		grupos[n++] = grupo;
	}

	private void	InitializeComponent() {
		AutoScaleBaseSize   = new Size(5,  13);
		ClientSize   = new Size(440,  273);
		this.Name   = "Administrador";
		Text = "Visor de procesos";
		Closing += Administrador_Closing;
	}

	/// <summary>
	/// cerrar 0 hides the button, 1 shows it disabled, and 2 or more shows it enabled. A value of 3
	/// or more also makes the status bold, uses the force-exit caption and sets grado to cerrar
	/// minus 2, and above 3 the button font is bold too. For example, cerrar 4 gives an enabled
	/// button, grado 2 and bold button text.
	/// </summary>
	void		__actualiza(int j, string estado, uint cerrar)
	{
		grupos[j].lblestado.Text = estado;

		// No
		if (cerrar == 0)
		{
			grupos[j].botcerrar.Visible = false;
		}
		else
		{
			grupos[j].botcerrar.Visible = true;
			// Resetting the font first lets a button that was bold go back to normal when cerrar
			// drops to 3.
			grupos[j].botcerrar.Font = Control.DefaultFont;
			// Desactivado
			if (cerrar == 1)
			{
				grupos[j].botcerrar.Enabled = false;
			}
			// Activado
			else
			{
				grupos[j].botcerrar.Enabled = true;
			}
		}

		// Activado forzado
		if (cerrar >= 3)
		{
			grupos[j].lblestado.Font = TextoBold;
			grupos[j].botcerrar.Text = textofuerza;
			grupos[j].grado = (int)cerrar - 2;
			if (cerrar > 3)
		        	grupos[j].botcerrar.Font = TextoFuerzaBold;
		}
		else
		{
			grupos[j].lblestado.Font = Control.DefaultFont;
			grupos[j].grado = 0;
			grupos[j].botcerrar.Text = textocierra;
		}
 	}

	public		void	actualiza(int Id, uint cerrar)
	{
		// Linear search by ThreadId where the first match wins; j ends equal to n when nothing
		// matches, and unknown ids are then ignored.
		uint j = 0;
		uint thethreads = n;
		if (0 < thethreads)
		{
			do {
				if (grupos[j].ThreadId == Id)
					break;
			} while (++j < thethreads);
		}
		if (j != thethreads)
			__actualiza((int)j, grupos[j].lblestado.Text, cerrar);
	}

	public		unsafe void	actualiza(int Id, char *estado, uint cerrar)
	{
		uint j = 0;
		uint thethreads = n;
		if (0 < thethreads)
		{
			do {
				if (grupos[j].ThreadId == Id)
					break;
			} while (++j < thethreads);
		}
		if (j != thethreads)
			__actualiza((int)j, new string(estado), cerrar);
	}

	private void		Administrador_Closing(object	sender, CancelEventArgs	e)
	{
		// Cancels the close and hides the window, so it can be shown again with its rows intact.
		e.Cancel = true;
		Hide();
	}

	void	cierre_forzado(int Id, int grado)
	{
	    // Passes the row's request to the delegate given to the constructor.
	    parent_cierra(Id, grado);
	}

	private void colores()
	{
		BackColor = Color.FromArgb(-1514018);
	}

	public void etiquetas(uint _idioma)
	{
		switch(_idioma)
		{
			case 1:
			etiquetas_eng();
			break;

			case 2:
			etiquetas_it();
			break;

			default:
			etiquetas_esp();
			break;
		}
	}

	void etiquetas_esp()
	{
		//Titulo
		Text = "Visor de procesos";

		textocierra = "Cerrar";
		textofuerza = "Forzar salida";
	}

	void etiquetas_eng()
	{
		//Titulo
		Text = "Process viewer";

		textocierra = "Close";
		textofuerza = "Force exit";
	}
	
	void etiquetas_it()
	{
		//Titulo
		Text = "Visore di processi";

		textocierra = "Uscita";
		textofuerza = "Forza l'uscita";
	}
}
