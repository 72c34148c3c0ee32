/*
 * Runs the shared HomeForm instance as the application's main window.
 */
using System;
using System.Windows.Forms;

namespace NorvaLia.WM6
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            Application.Run(HomeForm.sf);
        }
    }
}
