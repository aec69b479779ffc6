// Stand-in for the measuring board's library (slide, probe, beeper, light sensor): the board is a
// device and is not rebuilt here. It has only what the window calls and talks to no hardware.
using System;

namespace _843_HW_lib
{
    /// <summary>Stand-in for the board: keeps the port and the last command; Antasten reports a probe point.</summary>
    public class HW_Lib
    {
        public string Port { get; private set; }
        public string Befehl { get; private set; }
        /// <summary>Raw light-sensor value 0..1023; holds what was set.</summary>
        public int Helligkeit { get; set; }
        /// <summary>A probe point in mm.</summary>
        public event Action<double> Antastung;

        public void Öffnen(string port) => Port = port;
        public void Senden(string befehl) => Befehl = befehl;
        public void Antasten(double position) => Antastung?.Invoke(position);
    }
}
