/*
 * Starts the Windows Forms application: it sets visual styles and text rendering, may show a
 * trial-expiry message, runs the Main form, and passes any exception from startup or the message
 * loop to Prog.AppException. It also exposes the 835 and 837 LicenseInfo records and their
 * subscription state.
 */
using Calvirix.Util;
using Calvirix.Util.License3;
using System;
using System.Windows.Forms;

namespace Calvirix.Hipaa.Analytics
{
    static class Program
    {
        static private bool _TimedTrail = false;
        static private string _ExpiredDate = "11/30/2021";

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                // && short-circuits, so the stored date is parsed only when _TimedTrail is true;
                // after the message, startup still continues to Application.Run.
                if (_TimedTrail && DateTime.Parse(_ExpiredDate) < DateTime.Now)
                {
                    MessageBox.Show("Your trial has expired.  Please contact us for licensing information.");
                }
                Application.Run(new Main());
            }
            catch (Exception ex)
            {
                Prog.AppException(ex);
            }
        }

        static public bool SubActive835 { get { return License835.SubscriptionActive; } }
        static public bool SubActive837 { get { return License837.SubscriptionActive; } }

        static public LicenseInfo License835 = LicenseInfo.Read(CalvirixProductKind.HipaaTranslator835);
        static public LicenseInfo License837 = LicenseInfo.Read(CalvirixProductKind.HipaaTranslator837);
    }
}
