/*
 * Thin wrappers around the Win32 private-profile (INI file) functions. Text reads return the
 * default when a key is absent, and whole-number reads fall back to the default when the stored
 * text does not parse.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace SydaVel;

internal static class Ini
{
	[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
	private static extern int GetPrivateProfileString(string seccion, string clave, string porDefecto, StringBuilder valor, int tamano, string archivo);

	[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
	private static extern bool WritePrivateProfileString(string seccion, string clave, string valor, string archivo);

	public static string Leer(string archivo, string seccion, string clave, string porDefecto)
	{
		// The 512-character buffer caps the read, so longer stored values come back cut off.
		var valor = new StringBuilder(512);
		GetPrivateProfileString(seccion, clave, porDefecto, valor, valor.Capacity, archivo);
		return valor.ToString();
	}

	public static int LeerEntero(string archivo, string seccion, string clave, int porDefecto)
	{
		// The default is passed through as text, so a missing key parses back to the same number.
		return int.TryParse(Leer(archivo, seccion, clave, porDefecto.ToString()), out int v) ? v : porDefecto;
	}

	public static void Escribir(string archivo, string seccion, string clave, string valor)
	{
		WritePrivateProfileString(seccion, clave, valor, archivo);
	}
}
