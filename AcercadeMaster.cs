/*
 * Builds an about window with a fixed header box holding the title, icon, version and date,
 * followed by one row for each distinct loaded module name and a list of installed names that are
 * not loaded. Installed names come from "*.master" files in the startup folder that have a ".dll"
 * of the same name. The constructor sets the icon, creates the controls, sets label texts for the
 * language, and then lays out rows downward with a running height counter. It then sizes the
 * client area to that height and applies the colors. The pointer arrays modulos, threads, images
 * and nombres are walked together by index j, so each needs at least n entries.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ControlesAt;

class AcercadeMaster: Form
{
	// Grupo de información de cada producto
	private class grupoproducto: ContainerControl
	{
		public Label	lblicono;
		public BaseLabel lblproducto;
		public BaseLabel lblversion;
		public BaseLabel lblfecha;

		/// <summary>
		/// Builds one 288x36 row for a module from an icon handle and a name. When
		/// modulo-&gt;inicio is zero, the version and date stay empty; otherwise a null version or
		/// date pointer in inforet shows as "???".
		/// </summary>
		public unsafe grupoproducto(Modulo *modulo, InfoRetrived *inforet, IntPtr image, char *nombre)
		{
			lblicono   = new Label();
			lblproducto   = new BaseLabel();
			lblversion   = new BaseLabel();
			lblfecha   = new BaseLabel();

			lblicono.Image   = Bitmap.FromHicon(image);
			lblicono.Location = new Point(0,  0);
			lblicono.Size   = new Size(36, 36);
			lblicono.TabIndex   = 0;

			lblproducto.Font   = FontProducto;
			lblproducto.RefLocation    = new Point(112,  16);
			lblproducto.MaxWidth  = 124;
			lblproducto.TextAlign   = new TwoDimAlignment(0.5f, 0.5f);
			lblproducto.TabIndex   = 1;
			lblproducto.Text   = new string(nombre);

			lblversion.TextAlign   = new TwoDimAlignment(0.5f, 0.0f);

			lblfecha.TextAlign   = new TwoDimAlignment(0.5f, 0.0f);
			if (modulo->inicio == 0)
			{
				lblversion.Text   = "";
				lblfecha.Text   = "";
			}
			else
			{
				char *p;
				p = inforet->version;
				lblversion.Text = p == null ? "???" : new string(p);
				p = inforet->fecha;
				lblfecha.Text = p == null ? "???" : new string(p);
			}
			lblversion.RefLocation   = new Point(196,  10);
			lblversion.MaxWidth   = 32;
			lblversion.TabIndex   = 2;

			lblfecha.RefLocation   = new Point(252,  10);
			lblfecha.MaxWidth   = 72;
			lblfecha.TabIndex   = 3;


			this.Size = new Size(288,  36);
			// Add the controls to the form.
			Control[] controlArray = {lblicono, lblproducto,
				lblversion, lblfecha};
			this.Controls.AddRange(controlArray);
  		}
	  }


	private Label LblFecha;
	private Label LblVersion;
	private BaseLabel LblCargados;
	private BaseLabel LblInstalados;
	private Label LblTitulo0;
    private Label LblIcono;
    private Label LblTitulo1;
    private ContainerControl GBox1;
	/// <summary>
	/// Shared by the product name labels in the rows and by the labels of installed names that are
	/// not loaded.
	/// </summary>
	public static Font FontProducto = new Font("Verdana", 8.25F);
    public unsafe AcercadeMaster(uint idioma, Modulo *modulos,
				 PerThreadData *threads, uint n,
				 IntPtr *images, char **nombres)
	{
		//Icono
		Icon = Icon.FromHandle(Module1.MasterIcon);

		// Icon is set before this call because InitializeComponent builds LblIcono's bitmap from
		// the form's Icon. etiquetas runs after it because it writes text into controls created
		// there.
		InitializeComponent();

		etiquetas(idioma);

		Size defsize = ClientSize;
		// Rows start below the 120-pixel header box and the loaded-programs heading at y 132; each
		// shown row adds 40.
		uint height = 160; // Altura del texto anterior + lineas

		// Todos los productos conocidos
		uint j = 0;
		// This guard is needed because the do/while body would otherwise run once even when n is
		// zero.
		if (0 < n)
		{
			Modulo *pmodulo = modulos;
			IntPtr *pimages = images;
			PerThreadData *pthread = threads;

			do {
				char *nombremodulo = nombres[j];
				string nombre = new string(nombremodulo);
				// Quito los repes
				bool repe = false;
				// Compares the name against every earlier name, so only the first occurrence gets
				// a row; for names A, B, A the rows land at heights 160 and 200.
				for (uint i = 0; i < j; ++i)
				{
					// Igualdad de cadenas
					if (string.CompareOrdinal(new string(nombres[i]), nombre) == 0)
					{
						repe = true;
						break;
					}
				}

				if (!repe)
				{
					// Muestra el icono de cada producto
					grupoproducto gprod = new grupoproducto(pmodulo, &pthread->inforet,
						*pimages, nombremodulo);
					gprod.Location = new Point(40,  (int)height);

					this.Controls.Add(gprod);
					height += 40;
				}

				// The pointers advance for skipped duplicates too, which keeps them aligned with
				// j.
				++pimages;
				++pthread;
				++pmodulo;
			} while (++j < n);
		}

		// Producto secundario instalado, pero que no ha corrido
		// Comprueba los restantes productos.
		bool no_one = true;
		string path   = Application.StartupPath + Path.DirectorySeparatorChar;
	    // Extensions are stripped in place, so later passes compare against bare names.
	    string[] Lista = System.IO.Directory.GetFiles(path, "*.master");
		uint m = (uint)Lista.Length;
		j = 0;
		if (j < m)
		{
			do {
				Lista[j] = Path.GetFileNameWithoutExtension(Lista[j]);
				
				string dllname   = path + Lista[j] + ".dll";
				// Inside a do/while, continue jumps to the ++j < m test, so skipped entries still
				// advance j.
				if (System.IO.File.Exists(dllname) == false)
					continue;

				// Crea una lista de productos detectados
				dllname = Lista[j];

				bool repe = false;
				Modulo *pmodulo = modulos;
				// The name is skipped if it ordinally equals any loaded module's nombre.
				for (uint i = 0; i < n; ++i, ++pmodulo)
				{
					// Igualdad de cadenas
					if (string.CompareOrdinal(new string(pmodulo->nombre), dllname) == 0)
					{
						repe = true;
						break;
					}
				}
				// Con repes
				for (uint k = 0; !repe && k < j; ++k)
				{
					if (string.Compare(dllname, Lista[k]) == 0)
						repe = true;
				}
				if (repe)
					continue;
				
				// Hay al menos uno indeciso
				if (no_one)
				{
					height += 16;
					
					LblInstalados.RefLocation   = new Point(20,  (int)height);
					no_one = false;
					LblInstalados.Visible = true;

					// Encabezado de etiqueta existente
					height += 32;
				}

				// Muestra una etiqueta con el nombre del producto
				BaseLabel lblpro = new BaseLabel();
				lblpro.Font = FontProducto;
				lblpro.TextAlign = new TwoDimAlignment(0.5f, 0.0f);
				
				lblpro.Text = dllname;
				lblpro.RefLocation = new Point(150,  (int)height);

				Controls.Add(lblpro);

				// Each installed name takes 24 pixels.
				height += 24;
			} while (++j < m);
		}

		// Adds a 16-pixel bottom margin; the width stays at the 342 set in InitializeComponent.
		height += 16;
		ClientSize = new Size(defsize.Width,  (int)height);

		colores();
	}

    /// <summary>
    /// The ClientSize of 415 set here is replaced by the constructor. LblInstalados starts hidden
    /// and is only positioned and shown once an installed name is found.
    /// </summary>
    private void InitializeComponent()
    {
		LblTitulo0 = new Label();
		LblIcono = new Label();
		LblTitulo1 = new Label();
		LblFecha = new Label();
		LblVersion = new Label();
		LblCargados = new BaseLabel();
		LblInstalados = new BaseLabel();
		GBox1 = new ContainerControl();
		GBox1.SuspendLayout();
		this.SuspendLayout();
		// 
		// LblTitulo0
		// 
		LblTitulo0.Font = new Font("Sylfaen", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
	   LblTitulo0.Location = new Point(0, 8);
	   LblTitulo0.Size = new Size(342, 24);
	   LblTitulo0.TabIndex = 0;
	   LblTitulo0.Text = "Aerotri Manager";
	   LblTitulo0.TextAlign = ContentAlignment.TopCenter;
		// 
		// LblIcono
		// 
		LblIcono.Image = new Icon(Icon, 32, 32).ToBitmap();
		LblIcono.Location = new Point(48, 64);
		LblIcono.Size = new Size(44, 40);
		LblIcono.TabIndex = 1;
		// 
		// LblTitulo1
		// 
		LblTitulo1.Font = new Font("Sylfaen", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
		LblTitulo1.Location = new Point(0, 28);
		LblTitulo1.Size = new Size(342, 23);
		LblTitulo1.TabIndex = 2;
		LblTitulo1.TextAlign = ContentAlignment.TopCenter;
		// 
		// LblFecha
		// 
		LblFecha.FlatStyle = FlatStyle.System;
		LblFecha.Location = new Point(100, 88);
		LblFecha.Size = new Size(160, 16);
		LblFecha.TabIndex = 3;
		LblFecha.TextAlign = ContentAlignment.TopCenter;
		// 
		// LblVersion
		// 
		LblVersion.FlatStyle = FlatStyle.System;
		LblVersion.Location = new Point(100, 64);
		LblVersion.Size = new Size(160, 16);
		LblVersion.TabIndex = 4;
		LblVersion.TextAlign = ContentAlignment.TopCenter;

		LblCargados.Font = new Font("Verdana", 9.75F, FontStyle.Bold);
		LblCargados.RefLocation = new Point(20,  132);
		LblCargados.TabIndex = 5;

		LblInstalados.RefLocation = new Point(20,  172);
		LblInstalados.TabIndex = 6;
		LblInstalados.Font = LblCargados.Font;
		LblInstalados.Visible = false;

		// 
		// GBox1
		// 

		GBox1.Controls.Add(LblFecha);
		GBox1.Controls.Add(LblVersion);
		GBox1.Controls.Add(LblIcono);
		GBox1.Controls.Add(LblTitulo1);
		GBox1.Controls.Add(LblTitulo0);
		GBox1.Location = new Point(0, 0);
		GBox1.Size = new Size(342, 120);
		GBox1.TabIndex = 34;
		// 
		// AcercadeMaster
		// 
		AutoScaleBaseSize = new Size(5, 13);
		ClientSize = new Size(342, 415);
		Controls.Add(GBox1);
		Controls.Add(LblCargados);
		Controls.Add(LblInstalados);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		MaximizeBox = false;
		MinimizeBox = false;
		ShowInTaskbar = false;
		GBox1.ResumeLayout(false);
		this.ResumeLayout(false);

    }

	private void colores()
	{
		BackColor = Color.FromArgb(-1514018);

		GBox1.BackColor = Color.FromArgb(-2238259);
	}

	/// <summary>
	/// Language code 1 selects English, 2 selects Italian, and any other value selects Spanish.
	/// </summary>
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
		Text = "Acerca de Aerotri Manager";
		LblTitulo1.Text = "Ejecución simultánea de Aerotri y otros productos";
		LblVersion.Text = "Versión 1.3";
		LblFecha.Text = "28 de agosto de 2014";

		LblCargados.Text = "Programas cargados";
		LblInstalados.Text = "Otras componentes instaladas";
	}

	void etiquetas_eng()
	{
		//Titulo
		Text = "About Aerotri Manager";
		LblTitulo1.Text = "Simultaneous execution of Aerotri and other products";
		LblVersion.Text = "Version 1.3";
		LblFecha.Text = "28th August, 2014";

		LblCargados.Text = "Loaded programs";
		LblInstalados.Text = "Other installed products";
	}
	
	void etiquetas_it()
	{
		//Titulo
		Text = "Su Aerotri Manager";
		LblTitulo1.Text = "Esecuzione simultanea di Aerotri e altri prodotti";
		LblVersion.Text = "Versione 1.2.2";
		LblFecha.Text = "28 agosto 2014";

		LblCargados.Text = "Programmi caricati";
		LblInstalados.Text = "Altri componenti installati";
	}
}
