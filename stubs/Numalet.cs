// Sustituto de la clase Numalet (números en letra, no disponible en el registro de paquetes):
// entrega el trabajo al paquete Humanizer.Core, en español.
using System.Globalization;
using Humanizer;

public class Numalet
{
    private static readonly CultureInfo SPANISH = new CultureInfo("es");

    // Un número entero en palabras, p. ej. 152 -> "ciento cincuenta y dos":
    public string ToCustomCardinal(int Number)
    {
        return Number.ToWords(SPANISH);
    }
}
