/*
 * Checks Ini against a hand-written file. A write replaces an existing key in place, matches
 * section and key names regardless of case, appends a missing key at the end of its section and a
 * new section at the end of the file, and keeps comments and blank lines. Reads return the default
 * for a missing key or file, or, in LeerEntero, for a value that is not an integer.
 */
using System.IO;
using Xunit;

namespace SydaVel.Tests;

// Ini tal como lo llama el programa; fuera de Windows pasa por stubs/win32.c.
public class IniPruebas
{
	[Fact]
	public void EscribeLeeYDaValoresPorDefecto()
	{
		string archivo = Path.GetTempFileName();
		File.WriteAllText(archivo, "; comentario\n[Otra]\nVolumen=1\n\n[Vista]\nVolumen=2\n");
		// The case differs from [Vista] and Volumen, yet the file check shows that line replaced,
		// spelled as written here.
		Ini.Escribir(archivo, "vista", "VOLUMEN", "9");
		Ini.Escribir(archivo, "Vista", "Resolucion", "800x600");
		Ini.Escribir(archivo, "Nueva", "Programa", "juego");

		Assert.Equal(9, Ini.LeerEntero(archivo, "Vista", "Volumen", 0));
		Assert.Equal("800x600", Ini.Leer(archivo, "Vista", "Resolucion", ""));
		Assert.Equal("1", Ini.Leer(archivo, "Otra", "Volumen", ""));
		Assert.Equal("juego", Ini.Leer(archivo, "Nueva", "Programa", ""));
		Assert.Equal("; comentario\n[Otra]\nVolumen=1\n\n[Vista]\nVOLUMEN=9\nResolucion=800x600\n[Nueva]\nPrograma=juego\n",
			File.ReadAllText(archivo));

		Assert.Equal("nada", Ini.Leer(archivo, "Vista", "Falta", "nada"));
		Assert.Equal("nada", Ini.Leer(archivo + ".no", "Vista", "Volumen", "nada"));
		Ini.Escribir(archivo, "Vista", "Volumen", "alto");
		Assert.Equal(4, Ini.LeerEntero(archivo, "Vista", "Volumen", 4));
		File.Delete(archivo);
	}
}
