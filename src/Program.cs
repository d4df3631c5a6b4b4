/*
 * Shows the first-run form, in expired mode when any argument equals "--expired", and after it
 * closes prints the Continue choice, license name and key to the console.
 */
using System;
using System.Windows.Forms;

namespace MCiTunesSynchronizer
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            FirstRunForm form = new FirstRunForm(Array.IndexOf(args, "--expired") >= 0);
            Application.Run(form);

            Console.WriteLine("ClickedContinue: {0}", form.ClickedContinue);
            Console.WriteLine("LicenseName: {0}", form.LicenseName);
            Console.WriteLine("LicenseKey: {0}", form.LicenseKey);
        }
    }
}
