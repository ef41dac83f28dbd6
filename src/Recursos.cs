using System.Drawing;
using System.IO;

namespace SydaVel;

// Los recursos vienen incrustados en el .exe: un único archivo.
internal static class Recursos
{
	public static Stream Recurso(string nombre)
	{
		// Returns null when no resource has exactly this name; the helpers below then fail.
		return typeof(Recursos).Assembly.GetManifestResourceStream(nombre);
	}

	/// <summary>
	/// GDI+ needs the stream open for the image's whole life, so it is not disposed here.
	/// </summary>
	public static Image Fondo() { return Image.FromStream(Recurso("fondo.jpg")); }
	public static Icon Icono() { return new Icon(Recurso("Main.ico")); }
	public static Image Pieza(string nombre) { return Image.FromStream(Recurso("pieza." + nombre + ".png")); }
}
