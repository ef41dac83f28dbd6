/*
 * Drives VentanaPrincipal as a user would, writing SydaVel.ini into the executable folder first
 * and deleting it and lanzado.txt in Dispose after each test. Every test shares those two files,
 * so parallel runs are switched off for the assembly. Hijo finds controls by type, Disparar
 * invokes protected handlers through reflection, and Punto samples a rendered pixel to check
 * colours. The launch test runs a shell script that writes its working directory to lanzado.txt
 * and then polls for that file.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SydaVel.Tests;

// La ventana tal como la crea Program, con SydaVel.ini en la carpeta del programa.
public class VentanaPrincipalPruebas : IDisposable
{
	private static readonly string Archivo = Path.Combine(Application.StartupPath, "SydaVel.ini");
	private static readonly string Huella = Path.Combine(Application.StartupPath, "lanzado.txt");

	public void Dispose()
	{
		File.Delete(Archivo);
		File.Delete(Huella);
	}

	/// <summary>
	/// Single throws unless the form holds exactly one control of type T, so every lookup also
	/// checks that count.
	/// </summary>
	private static T Hijo<T>(Form ventana) => ventana.Controls.OfType<T>().Single();

	// Los eventos protegidos de un control, como los dispararía Windows.
	private static void Disparar(Control control, string evento, EventArgs e) =>
		typeof(Control).GetMethod(evento, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });

	private static Color Punto(Control control, int x, int y)
	{
		using (var imagen = new Bitmap(control.Width, control.Height))
		{
			// Each call draws the control into a fresh bitmap of its own size, so the sample
			// reflects the latest state.
			control.DrawToBitmap(imagen, new Rectangle(Point.Empty, control.Size));
			return imagen.GetPixel(x, y);
		}
	}

	[Fact]
	public void LosControlesTomanLaVistaDeSydaVelIni()
	{
		File.WriteAllText(Archivo, "[SydaVel]\nResolucion=1920x1080\nPantallaCompleta=0\nVolumen=3\n[Otra]\nResolucion=640x480\n");
		using (var ventana = new VentanaPrincipal())
		{
			Assert.Equal("1920x1080", Hijo<ComboBox>(ventana).SelectedItem);
			Assert.False(Hijo<CasillaGotica>(ventana).Checked);
			Assert.Equal(3, Hijo<DeslizadorGotico>(ventana).Value);
		}
		// --vista Otra: una resolución que no está en la lista y las claves que faltan van por defecto.
		using (var ventana = new VentanaPrincipal("Otra"))
		{
			Assert.Equal("1280x720", Hijo<ComboBox>(ventana).SelectedItem);
			Assert.True(Hijo<CasillaGotica>(ventana).Checked);
			Assert.Equal(7, Hijo<DeslizadorGotico>(ventana).Value);
		}
	}

	[Fact]
	public void JugarGuardaLosAjustesYArrancaElPrograma()
	{
		string programa = Path.Combine(Path.GetTempPath(), "sydavel-prueba.sh");
		File.WriteAllText(programa, "#!/bin/sh\npwd > lanzado.txt\n");
		Process.Start("chmod", "+x " + programa).WaitForExit();
		// The empty section header matches the window built with an empty vista below.
		File.WriteAllText(Archivo, "[]\nPrograma=" + programa + "\n");
		using (var ventana = new VentanaPrincipal(""))
		{
			Hijo<ComboBox>(ventana).SelectedItem = "800x600";
			Hijo<CasillaGotica>(ventana).Checked = false;
			Hijo<DeslizadorGotico>(ventana).Value = 2;
			// El marco lleva una gema roja en el centro de su borde de arriba.
			Color gema = Punto(ventana, 256, 36);
			Assert.True(gema.R > 100 && gema.G < 80, gema.ToString());
			// The bar is not red before the click, so the later check shows that Jugar caused the
			// fill.
			Assert.True(Punto(Hijo<BarraGotica>(ventana), 220, 20).R < 100);

			((IButtonControl)ventana.AcceptButton).PerformClick();

			Assert.Equal(3, Hijo<BarraGotica>(ventana).Value);
			Assert.Contains(programa, ventana.Estado);
			Color relleno = Punto(Hijo<BarraGotica>(ventana), 220, 20);
			Assert.True(relleno.R > 150 && relleno.G < 80, relleno.ToString());
		}
		Assert.Equal("800x600", Ini.Leer(Archivo, "", "Resolucion", ""));
		Assert.Equal("0", Ini.Leer(Archivo, "", "PantallaCompleta", ""));
		Assert.Equal("2", Ini.Leer(Archivo, "", "Volumen", ""));
		Assert.Equal(programa, Ini.Leer(Archivo, "", "Programa", ""));
		// With an empty vista, nothing is written to the SydaVel section.
		Assert.Equal("", Ini.Leer(Archivo, "SydaVel", "Volumen", ""));
		// The script runs in its own process, so the test waits up to 100 × 50 ms, about five
		// seconds, for lanzado.txt.
		for (int i = 0; i < 100 && !File.Exists(Huella); i++) Thread.Sleep(50);
		// The script's pwd output equals the launcher folder, which shows that WorkingDirectory
		// was applied.
		Assert.Equal(Application.StartupPath, File.ReadAllText(Huella).Trim());
		File.Delete(programa);
	}

	[Fact]
	public void JugarSinProgramaNoArrancaNadaYDicePorQue()
	{
		File.WriteAllText(Archivo, "[SydaVel]\nVolumen=5\n[Falta]\nPrograma=no-existe.sh\n");
		using (var ventana = new VentanaPrincipal())
		{
			((IButtonControl)ventana.AcceptButton).PerformClick();
			// The bar stays at 1: the settings were saved, but the launch stopped at the Programa
			// check.
			Assert.Equal(1, Hijo<BarraGotica>(ventana).Value);
			Assert.Contains("Programa", ventana.Estado);
			// Volumen=5 was read and written back unchanged, so saving came before the failure.
			Assert.Equal("5", Ini.Leer(Archivo, "SydaVel", "Volumen", ""));
		}
		using (var ventana = new VentanaPrincipal("Falta"))
		{
			((IButtonControl)ventana.AcceptButton).PerformClick();
			Assert.Equal(1, Hijo<BarraGotica>(ventana).Value);
			// The relative name is joined to the launcher folder before the existence check.
			Assert.Contains("No existe " + Path.Combine(Application.StartupPath, "no-existe.sh"), ventana.Estado);
		}
	}

	[Fact]
	public void SalirCierraYElTituloMinimiza()
	{
		var ventana = new VentanaPrincipal();
		// The leftmost title button is the one expected to minimize.
		Control minimizar = ventana.Controls.OfType<BotonTitulo>().OrderBy(b => b.Left).First();
		Disparar(minimizar, "OnClick", EventArgs.Empty);
		Assert.Equal(FormWindowState.Minimized, ventana.WindowState);
		((IButtonControl)ventana.CancelButton).PerformClick();
		Assert.True(ventana.IsDisposed);
	}

	[Fact]
	public void ElDeslizadorYElBotonSiguenSusReglas()
	{
		var deslizador = new DeslizadorGotico { Width = 220, Height = 36 };
		int cambios = 0;
		deslizador.ValueChanged += (s, e) => cambios++;
		Disparar(deslizador, "OnKeyDown", new KeyEventArgs(Keys.Prior));
		Disparar(deslizador, "OnKeyDown", new KeyEventArgs(Keys.Prior));
		Disparar(deslizador, "OnKeyDown", new KeyEventArgs(Keys.Up));
		Assert.Equal(10, deslizador.Value);
		// Only two change events for three presses: the Up press left the value at 10, and an
		// unchanged value raises no event.
		Assert.Equal(2, cambios);
		Disparar(deslizador, "OnKeyDown", new KeyEventArgs(Keys.Left));
		Disparar(deslizador, "OnKeyDown", new KeyEventArgs(Keys.Next));
		Disparar(deslizador, "OnKeyDown", new KeyEventArgs(Keys.Down));
		Assert.Equal(3, deslizador.Value);
		Disparar(deslizador, "OnKeyDown", new KeyEventArgs(Keys.Next));
		Disparar(deslizador, "OnKeyDown", new KeyEventArgs(Keys.Right));
		Assert.Equal(1, deslizador.Value);
		// El canal va de x = 10 a x = 210: el centro es la mitad del recorrido.
		Disparar(deslizador, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 110, 18, 0));
		// A click at x = 110 gives 5, half of the top value of 10 reached earlier.
		Assert.Equal(5, deslizador.Value);

		var boton = new BotonGotico("Jugar", true, 12f) { Enabled = false };
		boton.Click += (s, e) => cambios = -1;
		boton.PerformClick();
		// A disabled BotonGotico ignores PerformClick, so the handler never sets cambios to -1.
		Assert.NotEqual(-1, cambios);
	}
}
