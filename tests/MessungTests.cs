/*
 * Exercises Messung through its public members with xUnit. Each test builds a fresh Messung,
 * starts functions and feeds in probe positions. It then checks the resulting rows, constants,
 * zero points and program state against values worked out by hand. Messe starts a function before
 * probing. Tasten keeps only the last answer, so it returns the finished row when the last point
 * completes the function.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using _817_Lib;
using iTextSharp.text.pdf;
using Xunit;

namespace _817_Lib.Tests
{
    public class MessungTests
    {
        /// <summary>Tastet die Punkte an; gibt die letzte Antwort zurück.</summary>
        private static Messwert Tasten(Messung messung, params double[] punkte)
        {
            Messwert zeile = null;
            foreach (double z in punkte) zeile = messung.Antasten(z);
            return zeile;
        }

        private static Messwert Messe(Messung messung, string funktion, params double[] punkte)
        {
            messung.Starte(funktion);
            return Tasten(messung, punkte);
        }

        [Fact]
        public void EinzelneAntastungMitTasterkonstanteUndNullpunkt()
        {
            var messung = new Messung { Tasterdurchmesser = 2, Tasterabstand = 6 };
            messung.Nullpunkte[0] = 10;
            // The default function is Antastung oben: 20 - 2/2 = 19, minus zero point 10 gives 9.
            Assert.Equal(9, messung.Antasten(20).Wert, 6);
            // Probing from below adds half the diameter: 21 - 10 = 11.
            Assert.Equal(11, Messe(messung, "Antastung unten", 20).Wert, 6);
            messung.DoppeltasterUnten = true;
            messung.Achse = "X";
            // Bohrung oben probes from below, and DoppeltasterUnten switches to Tasterabstand 6:
            // 20 + 3 - 10 = 13 as row 3 on axis X.
            Messwert zeile = Messe(messung, "Bohrung oben", 20);
            Assert.Equal((13.0, (double?)null, 3, "X"), (Math.Round(zeile.Wert, 6), zeile.Mitte, zeile.Nr, zeile.Achse));
            // Probing from above still uses the diameter, because only the lower double-probe flag
            // is set: 19 - 10 = 9.
            Assert.Equal(9, Messe(messung, "Welle von oben", 20).Wert, 6);
        }

        [Fact]
        public void BohrungUndWelleAusZweiPunkten()
        {
            var messung = new Messung { Tasterdurchmesser = 2 };
            messung.Starte("Bohrung");
            Assert.Null(messung.Antasten(10));
            Messwert bohrung = messung.Antasten(30);
            // Surfaces 9 and 31 give width 22 and centre 20.
            Assert.Equal((22.0, 20.0), (Math.Round(bohrung.Wert, 6), Math.Round(bohrung.Mitte.Value, 6)));
            Messwert welle = Messe(messung, "Welle", 40, 20);
            // Points 40 from above and 20 from below give surfaces 39 and 21, so width 18 and
            // centre 30.
            Assert.Equal((18.0, 30.0), (Math.Round(welle.Wert, 6), Math.Round(welle.Mitte.Value, 6)));
            // Without a program the function stays active after its row.
            Assert.Equal("Welle", messung.Funktion);
            Assert.Equal(2, messung.Messwerte.Count);
        }

        [Fact]
        public void SerieEndetMitBeenden()
        {
            var messung = new Messung();
            messung.Starte("Min/Max");
            // An empty series gives no row.
            Assert.Null(messung.Beenden());
            Assert.Null(Tasten(messung, 5, 8, 6));
            Messwert zeile = messung.Beenden();
            // Min 5 and max 8 give span 3 and centre 6.5, with no probe constant and zero point 0.
            Assert.Equal((3.0, 6.5), (zeile.Wert, zeile.Mitte.Value));
            Assert.Single(messung.Messwerte);
        }

        [Fact]
        public void TasterkalibrierungMitUndOhneDoppeltaster()
        {
            var messung = new Messung();
            messung.Starte("Tasterkalibrierung");
            // Without W the point is ignored, so the next two points make the calibration.
            Assert.Null(messung.Antasten(1));
            messung.Eingabe = 20;
            // 20 - (28 - 10) = 2 becomes the diameter.
            Assert.Equal(2, Tasten(messung, 10, 28).Wert, 6);
            messung.DoppeltasterOben = true;
            // Eingabe is still 20: 20 - 14 = 6 goes into Tasterabstand because a double-probe flag
            // is set, and the diameter stays 2.
            Tasten(messung, 10, 24);
            Assert.Equal((2.0, 6.0), (messung.Tasterdurchmesser, messung.Tasterabstand));
            Assert.Empty(messung.Messwerte);
        }

        [Fact]
        public void Konuswinkel()
        {
            var messung = new Messung();
            messung.Starte("Konuswinkel");
            messung.Eingabe = 10;
            // d1 20, d2 10 and L 10 give 2·atan(0.5).
            Assert.Equal(53.1301, Tasten(messung, 30, 10, 25, 15).Wert, 4);
        }

        [Fact]
        public void DistanzUndSymmetrieMitUndOhneMitte()
        {
            var messung = new Messung();
            Messwert fläche = messung.Antasten(10);
            Messwert bohrung = Messe(messung, "Bohrung", 20, 30);
            // The surface value 10 against the bore centre 25 gives 15, and their mean gives 17.5.
            Assert.Equal(15, messung.Distanz(fläche, bohrung).Wert);
            Assert.Equal(17.5, messung.Symmetrie(fläche, bohrung).Wert);
            Assert.Equal(new[] { "Antastung oben", "Bohrung", "Distanz", "Symmetrie" }, messung.Messwerte.Select(m => m.Funktion));
        }

        [Fact]
        public void AutoDistanzUndAutoKette()
        {
            var messung = new Messung { AutoDistanz = true };
            Tasten(messung, 10, 15, 18);
            // The third point pairs with 15, not with the Distanz row 5, so its distance is 3.
            Assert.Equal(new[] { 10.0, 15, 5, 18, 3 }, messung.Messwerte.Select(m => m.Wert));
            var kette = new Messung { AutoKette = true };
            // Each row becomes the next zero point, so 15 is measured from 10.
            Assert.Equal((10.0, 5.0), (kette.Antasten(10).Wert, kette.Antasten(15).Wert));
            Assert.Equal(15, kette.Nullpunkte[0]);
        }

        [Fact]
        public void NullpunkteSindAbsolut()
        {
            var messung = new Messung { AktiverNullpunkt = 1 };
            messung.NullpunktBohrungMitte();
            // Without any Bohrung row the zero point stays 0.
            Assert.Equal(0, messung.Nullpunkte[1]);
            Messe(messung, "Bohrung", 10, 20);
            Messe(messung, "Antastung oben", 40);
            messung.NullpunktLetzterMesswert();
            // The zero point is 40 from the last row, so surface 20 reads -20.
            Assert.Equal(-20, messung.Antasten(20).Wert);
            messung.NullpunktLetzterMesswert();
            Assert.Equal(20, messung.Nullpunkte[1]);
            messung.NullpunktBohrungMitte();
            // Only zero point 1 was changed, and it ends at the bore centre 15.
            Assert.Equal(new[] { 0.0, 15, 0 }, messung.Nullpunkte);
        }

        [Fact]
        public void ZollRechnetLängenUmUndLässtWinkel()
        {
            var messung = new Messung();
            messung.Antasten(25.4);
            messung.Starte("Konuswinkel");
            messung.Eingabe = 10;
            Tasten(messung, 30, 10, 25, 15);
            messung.Zoll = true;
            Assert.Equal(1, messung.Messwerte[0].Wert, 6);
            Assert.Equal(53.1301, messung.Messwerte[1].Wert, 4);
            // 50.8 mm shows as 2 inch, since new rows are divided by 25.4.
            Assert.Equal(2, Messe(messung, "Antastung oben", 50.8).Wert, 6);
            Assert.Contains("\t" + 2.0.ToString("F4") + "\t", messung.Text());
            messung.Zoll = false;
            // Switching back multiplies by 25.4.
            Assert.Equal(25.4, messung.Messwerte[0].Wert, 6);
        }

        [Fact]
        public void ProgrammFolgtDenSchrittenUndLehntZuVieleAb()
        {
            var messung = new Messung { AutoDistanz = true };
            messung.Antasten(10);
            Messe(messung, "Bohrung", 20, 30);
            // The Distanz row added by AutoDistanz is not a probing function, so two steps remain.
            Assert.True(messung.ProgrammAusMesswerten());
            Assert.Equal(new[] { "Antastung oben", "Bohrung" }, messung.Programm);
            Assert.Empty(messung.Messwerte);
            messung.AutoDistanz = false;
            // Step 0 takes the point and then advances to Bohrung.
            messung.Antasten(10);
            Assert.Equal("Bohrung", messung.Funktion);
            messung.Antasten(20);
            messung.Antasten(30);
            // After the last step the program wraps to step 0.
            Assert.Equal(("Antastung oben", 0), (messung.Funktion, messung.Schritt));
            // Without a program the function stays Antastung oben for the loop.
            messung.Programm.Clear();
            while (messung.Messwerte.Count <= Messung.MaxProgSchritte) messung.Antasten(1);
            Assert.False(messung.ProgrammAusMesswerten());
            Assert.Equal(21, messung.Messwerte.Count);
            Assert.Empty(messung.Programm);
        }

        [Fact]
        public void VolleListeNimmtNichtsMehr()
        {
            var messung = new Messung();
            for (int i = 0; i < Messung.MaxMesswerte; i++) messung.Antasten(i);
            Assert.Throws<InvalidOperationException>(() => messung.Antasten(1));
            // The throw happens before adding, so the 99th row keeps number 99.
            Assert.Equal((99, 99), (messung.Messwerte.Count, messung.Messwerte.Last().Nr));
        }

        [Fact]
        public void TextUndPdf()
        {
            var messung = new Messung();
            messung.Antasten(12.5);
            Messe(messung, "Bohrung", 10, 20);
            // Row 1 has no Mitte and ends in an empty cell; Bohrung 10 to 20 gives width 10 and
            // centre 15.
            Assert.Equal(new[] { "Nr\tFunktion\tWert\tMitte", $"1\tAntastung oben\t{12.5:F3}\t", $"2\tBohrung\t{10.0:F3}\t{15.0:F3}" },
                messung.Text().Split(Environment.NewLine));
            string datei = Path.GetTempFileName();
            messung.Pdf(datei, "Teil 7");
            // The page content is decoded as Latin-1, and the assertions look for each text inside
            // parentheses in it.
            string seite = Encoding.Latin1.GetString(new PdfReader(datei).GetPageContent(1));
            foreach (string text in new[] { "Teil 7", "Funktion", "Bohrung", 15.0.ToString("F3") }) Assert.Contains("(" + text + ")", seite);
            File.Delete(datei);
        }
    }
}
