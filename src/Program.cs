/*
 * Runs the form on a single-threaded apartment thread, which Windows Forms dialogs and the Word
 * COM calls rely on.
 */
using System;
using System.Windows.Forms;

namespace MelleZo
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
