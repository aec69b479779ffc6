/*
 * Runs a WPF application with MainWindow as its window, on the STA thread that WPF requires.
 */
using System;

namespace _817_WPF
{
    public static class App
    {
        [STAThread]
        public static void Main() => new System.Windows.Application().Run(new MainWindow());
    }
}
