/*
 * Turns probe positions from the board into rows of a measurement list. Antasten collects
 * positions for the active function. When the function has all its points, or when Beenden ends a
 * series, Auswerten shifts each position by half the probe constant according to the probing
 * direction. It then computes a width, a position or an angle, and Neu appends the row; Neu can
 * also move the active zero point, advance a stored program and add a distance row. Positions and
 * zero points stay in mm, while row values are in display units and are converted whenever Zoll
 * changes. The list can be exported as tab-separated text or as a PDF table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace _817_Lib
{
    /// <summary>
    /// Die Messwertliste, die aktive Funktion mit ihren Antastpunkten, die Tasterkonstanten und die
    /// Einstellungen. Das Board liefert Positionen in mm; die Zeilen stehen in der Einheit der Anzeige.
    /// </summary>
    public class Messung
    {
        /// <summary>
        /// Hinzufügen throws once the list holds this many rows, so a 100th row is never added.
        /// </summary>
        public const int MaxMesswerte = 99;
        /// <summary>
        /// ProgrammAusMesswerten refuses to build a program with more steps than this.
        /// </summary>
        public const int MaxProgSchritte = 20;

        /// <summary>Antastrichtung je Punkt: o von oben, u von unten. Serien wiederholen die Richtung.</summary>
        private static readonly Dictionary<string, string> Richtungen = new Dictionary<string, string>
        {
            ["Antastung oben"] = "o", ["Antastung unten"] = "u", ["Bohrung unten"] = "o", ["Bohrung oben"] = "u",
            ["Welle von oben"] = "o", ["Welle von unten"] = "u", ["Bohrung"] = "ou", ["Welle"] = "ou",
            ["Nut"] = "ou", ["Steg"] = "ou", ["Min/Max"] = "o", ["Rechtwinkligkeit"] = "o",
            ["Tasterkalibrierung"] = "ou", ["Konuswinkel"] = "ouou",
        };

        public ObservableCollection<Messwert> Messwerte { get; } = new ObservableCollection<Messwert>();
        /// <summary>
        /// Used as a key into Richtungen; Antasten and Auswerten look it up, so it must be one of
        /// those keys while points are taken.
        /// </summary>
        public string Funktion { get; private set; } = "Antastung oben";
        /// <summary>Die Positionen (mm), die für die aktive Funktion angetastet sind.</summary>
        public List<double> Punkte { get; } = new List<double>();
        /// <summary>Die Zahl, die für die Funktion eingegeben ist: Breite W oder Abstand L.</summary>
        public double? Eingabe { get; set; }
        /// <summary>
        /// Probe diameter in mm, used on a side whose double-probe flag is off; a calibration
        /// overwrites it when neither flag is set.
        /// </summary>
        public double Tasterdurchmesser { get; set; }
        /// <summary>
        /// Used instead of the diameter on a side whose Doppeltaster flag is set; a calibration
        /// writes it whenever either flag is set.
        /// </summary>
        public double Tasterabstand { get; set; }
        public bool DoppeltasterOben { get; set; }
        public bool DoppeltasterUnten { get; set; }
        public bool AutoDistanz { get; set; }
        public bool AutoKette { get; set; }
        /// <summary>
        /// Copied into each row as it is added, so changing it later leaves earlier rows unchanged.
        /// </summary>
        public string Achse { get; set; } = "Z";
        /// <summary>W01, W02, W03, absolut in mm.</summary>
        public double[] Nullpunkte { get; } = new double[3];
        /// <summary>
        /// Index into Nullpunkte, 0 to 2.
        /// </summary>
        public int AktiverNullpunkt { get; set; }
        public List<string> Programm { get; } = new List<string>();
        /// <summary>
        /// Index of the active program step; it wraps to 0 after the last step.
        /// </summary>
        public int Schritt { get; private set; }

        private bool zoll;
        public bool Zoll
        {
            get => zoll;
            set
            {
                if (value == zoll) return;
                zoll = value;
                // Angles have no length unit, so cone-angle rows keep their value.
                foreach (Messwert m in Messwerte.Where(m => m.Funktion != "Konuswinkel"))
                {
                    // Switching to inch multiplies by 1/25.4 and switching back multiplies by
                    // 25.4, so 25.4 becomes 1 and returns to 25.4; a null Mitte stays null.
                    m.Wert = m.Wert * Einheit(!zoll) / Einheit(zoll);
                    m.Mitte = m.Mitte * Einheit(!zoll) / Einheit(zoll);
                }
            }
        }

        /// <summary>mm je Einheit der Anzeige.</summary>
        private static double Einheit(bool zoll) => zoll ? 25.4 : 1;
        public string Format => Zoll ? "F4" : "F3";
        /// <summary>
        /// Calibration needs W and cone angle needs L before any point counts.
        /// </summary>
        public bool BrauchtEingabe => Eingabe == null && (Funktion == "Tasterkalibrierung" || Funktion == "Konuswinkel");
        /// <summary>
        /// Series functions take any number of points and end only through Beenden.
        /// </summary>
        private bool Serie => Funktion == "Min/Max" || Funktion == "Rechtwinkligkeit";

        /// <summary>
        /// Clears points and input so a new function starts without leftovers; the program step
        /// counter is left as it is.
        /// </summary>
        public void Starte(string funktion)
        {
            Funktion = funktion;
            Punkte.Clear();
            Eingabe = null;
        }

        /// <summary>Nimmt einen Punkt; gibt die neue Zeile zurück, sobald die Funktion alle Punkte hat.</summary>
        public Messwert Antasten(double z)
        {
            // Without the required input the point is dropped, not stored for later.
            if (BrauchtEingabe) return null;
            Punkte.Add(z);
            // A non-series function is evaluated once its point count equals the length of its
            // direction string, for example two for Bohrung and four for Konuswinkel.
            return Serie || Punkte.Count < Richtungen[Funktion].Length ? null : Auswerten();
        }

        /// <summary>Beendet eine Serie (Min/Max, Rechtwinkligkeit).</summary>
        public Messwert Beenden() => Serie && Punkte.Count > 0 ? Auswerten() : null;

        private Messwert Auswerten()
        {
            string richtung = Richtungen[Funktion];
            double[] z = Punkte.ToArray();
            // Clearing before the evaluation lets the next function or program step collect its
            // points fresh.
            Punkte.Clear();
            // Directions repeat cyclically, so a series uses 'o' for every point. 'o' subtracts
            // half the constant and 'u' adds it: Bohrung points 10 and 30 with diameter 2 give
            // surfaces 9 and 31.
            double[] flächen = z.Select((p, i) => richtung[i % richtung.Length] == 'o'
                ? p - Taster(DoppeltasterOben) / 2 : p + Taster(DoppeltasterUnten) / 2).ToArray();
            double einheit = Einheit(Zoll);
            if (Funktion == "Tasterkalibrierung")
            {
                // Uses the raw positions. With W 20 and points 10 and 28 the constant is 20 - 18 =
                // 2 mm. The row is returned but not listed, and Eingabe stays set, so a repeated
                // calibration needs no new input.
                double k = Eingabe.Value * einheit - (z[1] - z[0]);
                if (DoppeltasterOben || DoppeltasterUnten) Tasterabstand = k; else Tasterdurchmesser = k;
                return new Messwert { Funktion = Funktion, Wert = k / einheit };
            }
            if (Funktion == "Konuswinkel")
            {
                double d1 = Math.Abs(flächen[0] - flächen[1]), d2 = Math.Abs(flächen[2] - flächen[3]);
                // The diameter difference over the length L gives the full cone angle: d1 20, d2
                // 10 and L 10 give 2·atan(0.5) ≈ 53.13°.
                double winkel = 2 * Math.Atan(Math.Abs(d1 - d2) / (2 * Eingabe.Value * einheit)) * 180 / Math.PI;
                return Neu(new Messwert { Funktion = Funktion, Wert = winkel });
            }
            // lage is the midpoint in mm; for a single surface it is that surface itself.
            double min = flächen.Min(), max = flächen.Max(), lage = (min + max) / 2;
            double relativ = (lage - Nullpunkte[AktiverNullpunkt]) / einheit;
            // A single surface that is not part of a series gives a position. Otherwise the row
            // holds the width max − min, with the midpoint as Mitte: surfaces 9 and 31 give width
            // 22 and Mitte 20 at zero point 0.
            bool einzeln = flächen.Length == 1 && !Serie;
            return Neu(new Messwert { Funktion = Funktion, Wert = einzeln ? relativ : (max - min) / einheit, Mitte = einzeln ? (double?)null : relativ, Absolut = lage });
        }

        private double Taster(bool doppeltaster) => doppeltaster ? Tasterabstand : Tasterdurchmesser;

        /// <summary>Listet eine angetastete Zeile mit Auto-Kette, nächstem Programmschritt und Auto-Distanz.</summary>
        private Messwert Neu(Messwert m)
        {
            // Taken before adding, so the automatic distance links to the previous measured row
            // and skips Distanz rows, though not Symmetrie rows.
            Messwert vorher = Messwerte.LastOrDefault(x => x.Funktion != "Distanz");
            // Adding first means a full list throws before the zero point, the program step or any
            // distance changes.
            Hinzufügen(m);
            // The zero point takes this row's absolute position only after the row's own value is
            // computed, so the next row is measured from it.
            if (AutoKette) NullpunktAuf(m);
            if (Programm.Count > 0)
            {
                // Advances and wraps to the first step; Starte then begins the next function and
                // also clears Eingabe.
                Schritt = (Schritt + 1) % Programm.Count;
                Starte(Programm[Schritt]);
            }
            // The distance row lands directly after the measured row.
            if (AutoDistanz && vorher != null) Distanz(vorher, m);
            return m;
        }

        private Messwert Hinzufügen(Messwert m)
        {
            if (Messwerte.Count >= MaxMesswerte) throw new InvalidOperationException("Die Messwertliste ist voll.");
            // Numbering continues from the last row rather than from the count, and restarts at 1
            // once the list is cleared.
            m.Nr = Messwerte.Count == 0 ? 1 : Messwerte[Messwerte.Count - 1].Nr + 1;
            m.Achse = Achse;
            Messwerte.Add(m);
            return m;
        }

        /// <summary>
        /// The position of a row in display units: its centre if it has one, otherwise its value.
        /// </summary>
        private static double Lage(Messwert m) => m.Mitte ?? m.Wert;

        /// <summary>
        /// Works on displayed values, so the result depends on the zero points active when a and b
        /// were measured; a Distanz row carries no absolute position.
        /// </summary>
        public Messwert Distanz(Messwert a, Messwert b) =>
            Hinzufügen(new Messwert { Funktion = "Distanz", Wert = Math.Abs(Lage(b) - Lage(a)) });

        /// <summary>
        /// The absolute position is the mean of both, and it stays null if either row lacks one.
        /// </summary>
        public Messwert Symmetrie(Messwert a, Messwert b) =>
            Hinzufügen(new Messwert { Funktion = "Symmetrie", Wert = (Lage(a) + Lage(b)) / 2, Absolut = (a.Absolut + b.Absolut) / 2 });

        /// <summary>Der aktive Nullpunkt auf die Lage der letzten Zeile, die eine Lage hat.</summary>
        public void NullpunktLetzterMesswert() => NullpunktAuf(Messwerte.LastOrDefault(m => m.Absolut != null));

        /// <summary>
        /// Does nothing when there is no Bohrung row.
        /// </summary>
        public void NullpunktBohrungMitte() => NullpunktAuf(Messwerte.LastOrDefault(m => m.Funktion == "Bohrung"));

        private void NullpunktAuf(Messwert m)
        {
            // A missing row, or a row without an absolute position, leaves the zero point
            // unchanged.
            if (m?.Absolut is double lage) Nullpunkte[AktiverNullpunkt] = lage;
        }

        /// <summary>Die angetasteten Funktionen der Liste werden die Schritte; die Liste wird geleert.</summary>
        public bool ProgrammAusMesswerten()
        {
            // Only rows of probing functions become steps; Distanz and Symmetrie rows are skipped.
            List<string> schritte = Messwerte.Where(m => Richtungen.ContainsKey(m.Funktion)).Select(m => m.Funktion).ToList();
            // With too many steps it returns false and leaves the list and the program untouched.
            if (schritte.Count > MaxProgSchritte) return false;
            Messwerte.Clear();
            Programm.Clear();
            Programm.AddRange(schritte);
            Schritt = 0;
            // With no steps the program stays empty and the active function is kept.
            if (schritte.Count > 0) Starte(schritte[0]);
            return true;
        }

        /// <summary>
        /// A header row plus one row per entry; a null Mitte becomes an empty cell, so every row
        /// has four cells.
        /// </summary>
        private IEnumerable<string[]> Zellen() => new[] { new[] { "Nr", "Funktion", "Wert", "Mitte" } }.Concat(
            Messwerte.Select(m => new[] { m.Nr.ToString(), m.Funktion, m.Wert.ToString(Format), m.Mitte?.ToString(Format) ?? "" }));

        public string Text() => string.Join(Environment.NewLine, Zellen().Select(zeile => string.Join("\t", zeile)));

        public void Pdf(string datei, string titel)
        {
            // FileMode.Create overwrites an existing file.
            using (var strom = new FileStream(datei, FileMode.Create))
            {
                var dokument = new Document();
                PdfWriter.GetInstance(dokument, strom);
                dokument.Open();
                dokument.Add(new Paragraph(titel));
                dokument.Add(new Paragraph(DateTime.Now.ToString("g")));
                var tabelle = new PdfPTable(4);
                // Cells are added row by row, so the four-column table rebuilds the rows.
                foreach (string zelle in Zellen().SelectMany(zeile => zeile)) tabelle.AddCell(zelle);
                dokument.Add(tabelle);
                // Closing the document finishes the PDF before the using block disposes of the
                // stream.
                dokument.Close();
            }
        }
    }
}
