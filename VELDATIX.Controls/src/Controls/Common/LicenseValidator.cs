/*
 * Decides once per process whether the controls are licensed, and otherwise runs a trial counted
 * from a stored install date. CheckLicence verifies a key taken from LicenceKey or from
 * LicenseRegistry. For an unlicensed run it loads the stored install and last-run dates, then
 * either shows the activation window or throws at design time, and starts a 30-second timer. The
 * timer keeps rewriting the last-run date while the trial lasts, and ActivateLicence stops it once
 * a key verifies and stores that key. IsTrialExpired and ExpireDate read the dates that
 * CheckLicence loads, so they report expired until that load has happened.
 */
using System;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows;
using System.Globalization;
using Licensing.Storage;

namespace VELDATIX.Controls.Common
{
    public static class LicenseValidator
    {
        /// <summary>
        /// Cleared only at the end of a CheckLicence call that completes; a call that throws leaves
        /// it set, so the next call checks everything again.
        /// </summary>
        private static bool _isStartingUp = true;
        private static DateTime _InstallDate;
        private static DateTime _LastRunDate;
        private static DispatcherTimer _LicenseTimer;
        private static string _LicenceKey;
        private static bool _IsLicenced;

        public static string LicenceKey
        {
            get { return _LicenceKey; }
            set { _LicenceKey = value; }
        }
        public static bool IsLicenced
        {
            get { return _IsLicenced; }
            private set { _IsLicenced = value; }
        }

        static LicenseValidator()
        {
            _LicenseTimer = new DispatcherTimer();
            // 0.5 minutes gives one tick every 30 seconds, but only after CheckLicence calls
            // Start.
            _LicenseTimer.Interval = TimeSpan.FromMinutes(0.5);
            _LicenseTimer.Tick +=new EventHandler(_LicenseTimer_Tick);
        }

        internal static void CheckLicence(LicenseUsageMode licenseType)
        {
            if (_isStartingUp)
            {
                if (!IsLicenced)
                {
                    // An explicitly set LicenceKey takes precedence; the stored setting is read
                    // only when the property is null.
                    string key = (LicenceKey == null ? (string)LicenseRegistry.LoadSetting("LicenceKey") : LicenceKey);
                    IsLicenced = LicenseRegistry.VerifySignature(key);

                    if (!IsLicenced)
                    {
                        _LastRunDate = LicenseRegistry.LoadDate("LastRunDate");
                        _InstallDate = LicenseRegistry.LoadDate("InstallDate");

                        if (licenseType == LicenseUsageMode.Runtime)
                        {
                            // Worked example: installed on day 0 at 10:00, now day 5 at 14:00,
                            // expiry day 21 at 10:00; the difference is 15 days 20 hours, Days
                            // gives 15, and the message shows 16.
                            if (IsTrialExpired())
                                ShowActivationWindow("nagging");
                            else
                                ShowActivationWindow(string.Format("Trial Days Remaining {0}.", ((ExpireDate() - DateTime.Now).Days + 1)));
                        }
                        else
                        {
                            // Any mode other than Runtime blocks only an expired trial; an
                            // unexpired trial loads without a message.
                            if (IsTrialExpired())
                                throw new Exception("We are currently in TRIAL mode - visual studio designer support requires our control to be LICENSED.");
                        }

                        // The stored date only moves forward, and IsTrialExpired treats a clock
                        // earlier than it as expired on a later run.
                        if (_LastRunDate < DateTime.Now)
                            LicenseRegistry.SaveSetting("LastRunDate", DateTime.Now.ToString(CultureInfo.InvariantCulture));

                        _LicenseTimer.Start();
                    }
                }
                _isStartingUp = false;
            }
        }

        internal static bool ActivateLicence(string key)
        {
            bool valid = LicenseRegistry.VerifySignature(key);
            if (valid)
            {
                _LicenseTimer.Stop();
                // Stops the trial timer for the rest of the process; the saved key lets the next
                // process pass CheckLicence through LoadSetting.
                _LicenseTimer.Tick -= new EventHandler(_LicenseTimer_Tick);
                _LicenseTimer.IsEnabled = false;
                IsLicenced = true;
                LicenseRegistry.SaveSetting("LicenceKey", key);
            }
            return valid;
        }

        static void _LicenseTimer_Tick(object sender, EventArgs e)
        {
            // While the trial runs each tick refreshes the stored last-run date; once it expires
            // the window is shown, which throws unless a licence has been activated by then.
            if (IsTrialExpired())
                ShowActivationWindow("Thanks for trying us out, your trial has now expired. Please license to continue using this control.");
            else
            {
                _LastRunDate = DateTime.Now;
                LicenseRegistry.SaveSetting("LastRunDate", _LastRunDate.ToString(CultureInfo.InvariantCulture));
            }
        }

        static void ShowActivationWindow(string message)
        {
            VELDATIX.Controls.Common.ActivationWindow actWin = new VELDATIX.Controls.Common.ActivationWindow();
            actWin.ShowMessage(message);
            
            // Checked after the window, so if IsLicenced has become true by this point nothing is
            // thrown.
            if (!IsLicenced)
            {
                if (IsTrialExpired())
                    throw new Exception("nag introduced - don't show control");
            }
        }
        internal static bool IsTrialExpired()
        {
            // Expired when either date was never stored (MinValue), when the clock is earlier than
            // either stored date, or when it is past install date plus 21 days.
            return ((_InstallDate == DateTime.MinValue) || (_LastRunDate == DateTime.MinValue)
                        || (DateTime.Now < _LastRunDate) || (DateTime.Now < _InstallDate) || (ExpireDate() < DateTime.Now));
        }
        static DateTime ExpireDate()
        {
            return _InstallDate.AddDays(21);
        }
    }
}
