/*
 * Drives the status viewer, the about dialog and the whole start-up with real forms, checking them
 * through the order of their child controls. In each row, child 1 holds the name, child 2 the
 * state text and child 3 the button.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ControlesAt;
using Xunit;

public unsafe class PruebasVentanas
{
	static char* Cadena(string s)
	{
		return (char*)Marshal.StringToHGlobalUni(s);
	}

	[Fact]
	public void visor_actualiza_la_fila_y_avisa_al_cerrar()
	{
		var avisos = new List<int[]>();
		// Records each (Id, grado) pair that the viewer passes to its close callback.
		var visor = new Administrador((Id, grado) => avisos.Add(new[] { Id, grado }));
		visor.etiquetas(1);
		visor.agrega(7, Module1.MasterIcon, Cadena("Aerotri"));
		visor.Show();
		Label estado = (Label)visor.Controls[0].Controls[2];
		Button boton = (Button)visor.Controls[0].Controls[3];

		// States tested: 0 hides the button, 1 shows it disabled, and 2 enables it as "Close".
		visor.actualiza(7, 0);
		Assert.False(boton.Visible);
		visor.actualiza(7, 1);
		Assert.True(boton.Visible);
		Assert.False(boton.Enabled);
		visor.actualiza(7, Cadena("Running"), 2);
		Assert.True(boton.Enabled);
		Assert.Equal("Close", boton.Text);
		boton.PerformClick();
		visor.actualiza(7, 3);
		Assert.Equal("Force exit", boton.Text);
		Assert.True(estado.Font.Bold);
		Assert.False(boton.Font.Bold);
		boton.PerformClick();
		visor.actualiza(7, 4);
		Assert.True(boton.Font.Bold);
		boton.PerformClick();
		// Clicks in states 2, 3 and 4 report grado 0, 1 and 2.
		Assert.Equal(new[] { new[] { 7, 0 }, new[] { 7, 1 }, new[] { 7, 2 } }, avisos);

		// Id 8 has no row, so nothing changes.
		visor.actualiza(8, Cadena("Ended"), 0);	// sin fila
		Assert.Equal("Running", estado.Text);
		Assert.True(boton.Visible);

		// Closing only hides the viewer, so the menu can show it again.
		visor.Close();
		Assert.False(visor.Visible);
		Assert.False(visor.IsDisposed);
	}

	[Fact]
	public void acercade_lista_los_cargados_una_vez_y_los_instalados()
	{
		string carpeta = Application.StartupPath + Path.DirectorySeparatorChar;
		string[] ficheros = { "Aerotri.master", "Aerotri.dll", "Orto.master", "Orto.dll", "Sola.master" };
		string[] nombre = { "Aerotri", "Aerotri", "Digi3D" };
		Modulo* modulos = stackalloc Modulo[3];
		PerThreadData* threads = stackalloc PerThreadData[3];
		IntPtr* images = stackalloc IntPtr[3];
		char** nombres = stackalloc char*[3];
		for (int i = 0; i < 3; i++)
		{
			nombres[i] = modulos[i].nombre = Cadena(nombre[i]);
			images[i] = Module1.MasterIcon;
		}
		// Only the first entry is loaded; its null date shows "???", the duplicate name is listed
		// once, and the unloaded third entry shows empty fields.
		modulos[0].inicio = 1;
		threads[0].inforet.version = Cadena("1.3");
		foreach (string f in ficheros)
			File.WriteAllText(carpeta + f, "");
		try
		{
			var acerca = new AcercadeMaster(1, modulos, threads, 3, images, nombres);
			acerca.Show();
			Assert.Equal(new[] { "Aerotri 1.3 ???", "Digi3D  " }, acerca.Controls.OfType<ContainerControl>()
				.Where(c => c.Controls.Count == 4)
				.Select(c => c.Controls[1].Text + " " + c.Controls[2].Text + " " + c.Controls[3].Text));
			// Only "Orto" is expected under other installed products: it has both a .master and a
			// .dll and is not loaded, while "Sola" lacks its .dll.
			Assert.Equal(new[] { "Loaded programs", "Other installed products", "Orto" },
				acerca.Controls.OfType<BaseLabel>().Select(l => l.Text));
			Assert.True(acerca.Controls[2].Visible);
			acerca.Close();
		}
		finally
		{
			foreach (string f in ficheros)
				File.Delete(carpeta + f);
		}

		string[] titulos = { "Acerca de Aerotri Manager", "About Aerotri Manager", "Su Aerotri Manager" };
		for (uint idioma = 0; idioma < 3; idioma++)
		{
			var acerca = new AcercadeMaster(idioma, null, null, 0, null, null);
			acerca.Show();
			Assert.Equal(titulos[idioma], acerca.Text);
			Assert.False(acerca.Controls[2].Visible);	// sin otros instalados
			acerca.Close();
		}
	}

	[Fact]
	public void arranque_corre_los_productos_y_el_visor_los_cierra()
	{
		string x = Path.Combine(Application.StartupPath, "X.dll");
		// The stub product's executable, copied as X.dll, gives arranca an entry point; "Falta"
		// has no file.
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Producto.exe"), x, true);
		// en-US makes arranca choose language 1, English.
		CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		try
		{
			FormMaster.arranca(new[] { "X", "Falta" });
		}
		finally
		{
			File.Delete(x);
		}

		MC.Visor1.Show();
		Control fila = MC.Visor1.Controls.Cast<Control>().Single();
		Assert.Equal("X Running", fila.Controls[1].Text + " " + fila.Controls[2].Text);
		((Button)fila.Controls[3]).PerformClick();
		// Polls for up to 100 × 50 ms, 5 s in all.
		for (int i = 0; i < 100 && fila.Controls[2].Text != "Ended"; i++)
		{
			Thread.Sleep(50);
			Application.DoEvents();
		}
		Assert.Equal("Ended", fila.Controls[2].Text);
		Assert.False(fila.Controls[3].Visible);

		Assert.Equal(new[] { "X 1.0.0.0", "Falta " }, MC.Acercade1.Controls.OfType<ContainerControl>()
			.Where(c => c.Controls.Count == 4)
			.Select(c => c.Controls[1].Text + " " + c.Controls[2].Text));
		Assert.Equal("Aerotri Manager", MC.MasterM.Text);
		MC.Visor1.Hide();
	}
}
