namespace _817_Lib
{
    /// <summary>Eine Zeile der Messwertliste; Längen in der Einheit der Anzeige (mm oder inch).</summary>
    public class Messwert
    {
        public int Nr { get; set; }
        public string Funktion { get; set; }
        public double Wert { get; set; }
        /// <summary>Leer, wo die Funktion keine Mitte hat.</summary>
        public double? Mitte { get; set; }
        public string Achse { get; set; }
        /// <summary>Absolute Lage in mm (Fläche oder Mitte), leer ohne Lage; die Liste zeigt sie nicht.</summary>
        internal double? Absolut;
    }
}
