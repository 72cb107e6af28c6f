/*
 * Starts each product named on the command line as a <name>.dll entry point on its own background
 * thread, then runs the main window's message loop. arranca reads the UI language, fills four
 * parallel unmanaged arrays with one entry per argument, and keeps the threads in the static
 * hilos. It builds the status viewer, the about dialog and the main form, and starts the threads
 * only after that. corre runs a product and posts "ended" to the viewer's UI thread. cierra is the
 * viewer's callback: it interrupts or aborts a thread, found by its ManagedThreadId.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// Ventana principal del programa. Su arranque corre cada producto en un hilo propio
unsafe class FormMaster: Form
{
	/// <summary>
	/// One slot per argument; it stays null where no entry point was found.
	/// </summary>
	private static Thread[] hilos;
	private static string textocorre;
	private static string textoacabado;

	public FormMaster()
	{
		Text = "Aerotri Manager";
		Icon = Icon.FromHandle(Module1.MasterIcon);
		Menu = new MainMenu(new MenuItem[] {
			new MenuItem(MC.Visor1.Text, delegate { MC.Visor1.Show(); }),
			new MenuItem(MC.Acercade1.Text, delegate { MC.Acercade1.ShowDialog(this); }) });
	}

	[STAThread]
	static void Main(string[] args)
	{
		arranca(args);
		Application.Run(MC.MasterM);
	}

	// Cada argumento nombra un producto: el módulo <nombre>.dll de la carpeta del programa
	public static void arranca(string[] productos)
	{
		string lengua = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		// For example "en" gives 1 and "it" gives 2, while "es" or any other language gives 0, the
		// Spanish texts; the same number goes to the viewer and the about dialog.
		uint idioma = lengua == "en" ? 1u : lengua == "it" ? 2u : 0u;
		etiquetas(idioma);

		uint n = (uint)productos.Length;
		// AllocHGlobal memory does not move, so these pointers stay valid while the about dialog
		// holds them after this method returns.
		Modulo *modulos = (Modulo *)Module1.reserva_nogc(n * (uint)sizeof(Modulo));
		PerThreadData *threads = (PerThreadData *)Module1.reserva_nogc(n * (uint)sizeof(PerThreadData));
		IntPtr *images = (IntPtr *)Module1.reserva_nogc(n * (uint)sizeof(IntPtr));
		char **nombres = (char **)Module1.reserva_nogc(n * (uint)sizeof(char *));
		hilos = new Thread[n];
		for (uint j = 0; j < n; j++)
		{
			nombres[j] = nativa(productos[j]);
			// A zeroed Modulo keeps inicio at 0 and the info pointers null for products that are
			// not loaded.
			modulos[j] = new Modulo();
			modulos[j].nombre = nombres[j];
			threads[j] = new PerThreadData();
			images[j] = Module1.MasterIcon;

			string dll = Path.Combine(Application.StartupPath, productos[j] + ".dll");
			// The entry point is null when the file is missing or the assembly has none.
			MethodInfo inicio = File.Exists(dll) ? Assembly.LoadFrom(dll).EntryPoint : null;
			if (inicio == null)
				continue;
			modulos[j].inicio = 1;
			threads[j].inforet.version = nativa(inicio.Module.Assembly.GetName().Version.ToString());
			threads[j].inforet.fecha = nativa(File.GetLastWriteTime(dll).ToShortDateString());
			// A Main(string[] args) gets an empty array, and a parameterless Main gets a null
			// argument list.
			object[] argumentos = inicio.GetParameters().Length == 0 ? null : new object[] { new string[0] };
			hilos[j] = new Thread(() => corre(inicio, argumentos));
			hilos[j].IsBackground = true;
		}

		MC.Visor1 = new Administrador(cierra);
		MC.Visor1.etiquetas(idioma);
		// Los avisos de fin de los hilos llegan por la ventana del visor: se crea ya
		IntPtr ventana = MC.Visor1.Handle;
		for (uint j = 0; j < n; j++)
		{
			if (hilos[j] == null)
				continue;
			// ManagedThreadId is set when the Thread is built, so the row key exists before Start.
			MC.Visor1.agrega(hilos[j].ManagedThreadId, images[j], nombres[j]);
			fixed (char *texto = textocorre)
				MC.Visor1.actualiza(hilos[j].ManagedThreadId, texto, 2);
		}

		MC.Acercade1 = new AcercadeMaster(idioma, modulos, threads, n, images, nombres);
		MC.MasterM = new FormMaster();

		// Threads start last, once Visor1 and its handle exist.
		foreach (Thread hilo in hilos)
			if (hilo != null)
				hilo.Start();
	}

	/// <summary>
	/// Copies the UTF-16 characters plus a terminating zero; "X" takes 2 chars, or 4 bytes.
	/// </summary>
	static char *nativa(string s)
	{
		char *p = (char *)Module1.reserva_nogc((uint)(s.Length + 1) * sizeof(char));
		for (int i = 0; i < s.Length; i++)
			p[i] = s[i];
		p[s.Length] = '\x0';
		return p;
	}

	static void corre(MethodInfo inicio, object[] argumentos)
	{
		// Read on the worker thread, because the finally delegate runs on the UI thread.
		int Id = Thread.CurrentThread.ManagedThreadId;
		try
		{
			inicio.Invoke(null, argumentos);
		}
		catch (TargetInvocationException)
		{
			// El producto acabó con una excepción (la interrupción que no atiende, por ejemplo)
		}
		finally
		{
			// State 0 goes through BeginInvoke because this runs on the worker thread.
			MC.Visor1.BeginInvoke((MethodInvoker)delegate {
				fixed (char *texto = textoacabado)
					MC.Visor1.actualiza(Id, texto, 0);
			});
		}
	}

	// Grado 0 pide al hilo que acabe; mayor que 0, lo termina
	static void cierra(int Id, int grado)
	{
		Thread hilo = Array.Find(hilos, h => h != null && h.ManagedThreadId == Id);
		if (grado > 0)
		{
			hilo.Abort();
			return;
		}
		// Interrupt only takes effect when the thread blocks, so a busy product keeps running;
		// state 1 marks the close as pending.
		hilo.Interrupt();
		MC.Visor1.actualiza(Id, 1);

		// Si al rato sigue corriendo, ofrece la salida forzada
		System.Windows.Forms.Timer reloj = new System.Windows.Forms.Timer();
		// The Windows Forms timer ticks on the UI thread and disposes itself on its first tick, so
		// the check runs once, after 2 s.
		reloj.Interval = 2000;
		reloj.Tick += delegate {
			reloj.Dispose();
			if (hilo.IsAlive)
				MC.Visor1.actualiza(Id, 3);
		};
		reloj.Start();
	}

	static void etiquetas(uint _idioma)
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

	static void etiquetas_esp()
	{
		textocorre = "En ejecución";
		textoacabado = "Terminado";
	}

	static void etiquetas_eng()
	{
		textocorre = "Running";
		textoacabado = "Ended";
	}

	static void etiquetas_it()
	{
		textocorre = "In esecuzione";
		textoacabado = "Terminato";
	}
}
