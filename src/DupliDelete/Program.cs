/*
 * Turns on visual styles and runs MainForm as the application's window until it closes.
 */
using System;
using System.Windows.Forms;

namespace DupliDelete
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
