/*
 * Builds the launcher window. The constructor reads one section of SydaVel.ini, kept in the
 * executable folder, into a resolution list, a full-screen check box and a volume slider, and
 * places them with the Play and Exit buttons. Play calls Jugar, which writes the three settings
 * back to the same section, reads the Programa key and starts that file from the launcher folder,
 * moving the progress bar through steps 1 to 3. A failure stops early and goes to Avisar, which
 * stores the message in Estado and repaints, so PintarContenido draws it as the status line.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SydaVel;

// El lanzador: ajustes de la vista en SydaVel.ini y arranque del programa.
internal sealed class VentanaPrincipal : VentanaGotica
{
	private readonly string _archivo = Path.Combine(Application.StartupPath, "SydaVel.ini");
	/// <summary>
	/// The section name for every read and write in this window, fixed at construction; the
	/// parameterless constructor passes SydaVel.
	/// </summary>
	private readonly string _vista;
	private readonly Image _fondo = Recursos.Fondo();
	private readonly Font _letra = Estilo.Gotica(11f, false);
	private readonly ComboBox _resolucion = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
	private readonly CasillaGotica _pantallaCompleta = new CasillaGotica { Text = "Pantalla completa" };
	private readonly DeslizadorGotico _volumen = new DeslizadorGotico();
	/// <summary>
	/// Maximum = 3 matches the three values Jugar sets: 1 after saving, 2 once the program file is
	/// found, 3 after starting it.
	/// </summary>
	private readonly BarraGotica _barra = new BarraGotica { ImagenMarco = Recursos.Pieza("barra"), Maximum = 3 };

	public VentanaPrincipal() : this("SydaVel") { }

	public VentanaPrincipal(string vista) : base(new Size(480, 320), true)
	{
		_vista = vista;
		Text = "SydaVel";
		Estado = "Vista [" + vista + "]";

		ListaGotica.Aplicar(_resolucion);
		_resolucion.Items.AddRange(new object[] { "800x600", "1024x768", "1280x720", "1920x1080" });
		string resolucion = Ini.Leer(_archivo, vista, "Resolucion", "1280x720");
		// A stored value that is not in the list, such as 640x480, falls back to 1280x720, and so
		// does a missing key.
		_resolucion.SelectedItem = _resolucion.Items.Contains(resolucion) ? resolucion : "1280x720";
		// Any nonzero integer counts as checked; a missing key reads as 1, so full screen is on by
		// default.
		_pantallaCompleta.Checked = Ini.LeerEntero(_archivo, vista, "PantallaCompleta", 1) != 0;
		_pantallaCompleta.Font = _letra;
		_volumen.Value = Ini.LeerEntero(_archivo, vista, "Volumen", 7);

		var jugar = new BotonGotico("Jugar", true, 12f);
		var salir = new BotonGotico("Salir", false, 12f);
		jugar.Click += (s, e) => Jugar();
		salir.Click += (s, e) => Close();
		// These let Enter run Jugar and Escape close the window.
		AcceptButton = jugar;
		CancelButton = salir;

		Poner(_resolucion, 180, 34, 180, 24);
		Poner(_pantallaCompleta, 176, 78, 220, 28);
		Poner(_volumen, 170, 116, 220, 36);
		Poner(_barra, 20, 180, 440, 40);
		Poner(jugar, 110, 238, 120, 40);
		Poner(salir, 250, 238, 120, 40);
	}

	// La línea de estado, pintada al pie del contenido.
	internal string Estado { get; private set; }

	private void Poner(Control control, int x, int y, int ancho, int alto)
	{
		control.Bounds = new Rectangle(En(x, y), new Size(ancho, alto));
		Controls.Add(control);
	}

	private void Avisar(string texto)
	{
		// Estado is drawn only in PintarContenido, so without Invalidate the new message would
		// wait for some later repaint.
		Estado = texto;
		Invalidate();
	}

	// Guarda los ajustes y arranca Programa en la carpeta del lanzador; la barra marca cada paso.
	private void Jugar()
	{
		// Settings are saved before Programa is checked, so they persist even when nothing gets
		// launched.
		Ini.Escribir(_archivo, _vista, "Resolucion", (string)_resolucion.SelectedItem);
		Ini.Escribir(_archivo, _vista, "PantallaCompleta", _pantallaCompleta.Checked ? "1" : "0");
		Ini.Escribir(_archivo, _vista, "Volumen", _volumen.Value.ToString());
		_barra.Value = 1;
		string programa = Ini.Leer(_archivo, _vista, "Programa", "");
		// An empty or missing Programa key stops here with the bar left at 1.
		if (programa.Length == 0)
		{
			Avisar("Falta Programa en [" + _vista + "] de SydaVel.ini");
			return;
		}
		// A relative Programa resolves against the launcher folder, while Path.Combine returns an
		// absolute one unchanged.
		string ruta = Path.Combine(Application.StartupPath, programa);
		if (!File.Exists(ruta))
		{
			Avisar("No existe " + ruta);
			return;
		}
		_barra.Value = 2;
		// UseShellExecute = false starts the file directly, and WorkingDirectory makes the
		// launcher folder its current directory; the Process is disposed at once because the
		// launcher never waits for it.
		Process.Start(new ProcessStartInfo(ruta) { WorkingDirectory = Application.StartupPath, UseShellExecute = false })?.Dispose();
		_barra.Value = 3;
		Avisar("Iniciado " + ruta);
	}

	protected override void PintarContenido(Graphics g, Rectangle area)
	{
		// The background is stretched over the whole content area before the labels are drawn on
		// top.
		g.DrawImage(_fondo, area);
		using (var texto = new SolidBrush(Estilo.Texto))
		using (var suave = new SolidBrush(Estilo.TextoSuave))
		{
			g.DrawString("Resolución", _letra, texto, En(30, 36));
			g.DrawString("Volumen", _letra, texto, En(30, 124));
			// Estado wraps inside a box inset 20 pixels from each side.
			g.DrawString(Estado, _letra, suave, new RectangleF(area.X + 20, area.Y + 290, area.Width - 40, 24));
		}
	}
}
