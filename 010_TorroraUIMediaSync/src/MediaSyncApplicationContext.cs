/*
 * Runs the app's start-up on a WinForms ApplicationContext. The caller sets Options and then calls
 * InitContext, which picks a display culture, configures the single shared MediaSyncMainController
 * and starts it. A false return means start-up ended with the non-success code now held in
 * ExitCode. The culture is chosen in this order: an explicit language id from the options, then a
 * numeric id saved under the current user's settings key, then the installer's preferred language,
 * which is copied into the user key, and finally en-US when the installer key has no value. The
 * controller's ControllerExit ends this context's message loop, and application exit disposes the
 * controller.
 */
namespace Torrora.UI.MediaSync
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;

    using Microsoft.Win32;

    using Torrora.UI.Components;

    internal class MediaSyncApplicationContext : ApplicationContext
    {
        private Program.MusicSyncAppExitCode _exitCode;
        private MusicSyncAppOptions _options;

        /// <summary>
        /// Notify this object when the locale has changed.
        /// </summary>
        internal static event ThreadStart LocaleChanged;

        /// <summary>
        /// Sets both the shared CultureManager culture and the resource class culture, then raises
        /// LocaleChanged so subscribed views such as RetryPane reload their localised text. Both
        /// cultures are set first so that handlers read strings in the new language.
        /// </summary>
        internal static void ChangeLocale(CultureInfo culture)
        {
            CultureManager.GetInstance().Culture = culture;
            Torrora.UI.MediaSync.Resources.Language.Culture = culture;

            if (LocaleChanged != null)
                LocaleChanged();
        }

        /// <summary>
        /// Lazily creates the single controller with double-checked locking. The unlocked test
        /// skips the lock once the controller exists, and the second test inside the lock stops two
        /// threads that both saw null from each building one.
        /// </summary>
        internal static MediaSyncMainController MainController
        {
            get
            {
                if (__mainController == null)
                {
                    lock (__creatorLock)
                    {
                        if (__mainController == null)
                        {
                            __mainController = new MediaSyncMainController();
                        }
                    }
                }

                return __mainController;
            }
        }

        internal MediaSyncApplicationContext()
        {
            _exitCode = Program.MusicSyncAppExitCode.Success;
        }

        internal MusicSyncAppOptions Options
        {
            // Must be set before InitContext, which reads it on its first branch.
            set { _options = value; }
        }

        internal Program.MusicSyncAppExitCode ExitCode
        {
            get { return _exitCode; }
        }

        internal bool InitContext()
        {
            // Hooked so that the shared controller is disposed when the application exits.
            System.Windows.Forms.Application.ApplicationExit += OnApplicationExit;

            // Determine the display language.
            if (_options.IsLanguageRequested)
            {
                try
                {
                    // Any non-zero LanguageId takes this branch. An id that GetCultureInfo rejects
                    // throws ArgumentException and stops start-up with LanguageIdMisformat.
                    ChangeLocale(CultureInfo.GetCultureInfo(_options.LanguageId));
                }
                catch (ArgumentException)
                {
                    _exitCode = Program.MusicSyncAppExitCode.LanguageIdMisformat;
                    return false;
                }
            }
            else // The language was not configured externally
            {
                // CreateSubKey opens the user key or creates it if it is missing, so on a first
                // run the value read below is null.
                RegistryKey userRegKey = Registry.CurrentUser.CreateSubKey(
                    @"SOFTWARE\ZalroLia\GallaVia Media Sync\Settings");

                // Not expected to be null.
                if (userRegKey != null)
                {
                    using (userRegKey)
                    {
                        // If the registry key for language exists, no UI to select another language would
                        // have existed, so just reset it to the existing one.
                        string language = (string)userRegKey.GetValue("Preferred Language");
                        if (language != null)
                        {
                            int localeId;
                            // The stored value is a string holding a numeric culture id; a
                            // non-numeric string is ignored and the current culture stays.
                            bool isValidLocaleString = Int32.TryParse(language, out localeId);

                            if (isValidLocaleString)
                            {
                                CultureInfo culture = CultureInfo.GetCultureInfo(localeId);
                                // The cultures are set directly here, so LocaleChanged is not
                                // raised.
                                CultureManager.GetInstance().Culture = culture;
                                Torrora.UI.MediaSync.Resources.Language.Culture = culture;
                            }
                        }
                        else // If the existing key is null, we defer to the Desktop Manager's language, and lastly to English.
                        {
                            using (RegistryKey installationsKey = Registry.LocalMachine.OpenSubKey(
                                @"SOFTWARE\ZalroLia\Common\Installations\Media Sync"))
                            {
                                // When the installer key is missing, no culture is set and the
                                // thread's existing culture stays.
                                if (installationsKey != null)
                                {
                                    // Desktop Manager language
                                    string deviceLanguage = (string)installationsKey.GetValue("Preferred Language");

                                    if (deviceLanguage != null)
                                    {
                                        int localeId;
                                        bool isValidLocaleString = Int32.TryParse(deviceLanguage, out localeId);

                                        if (isValidLocaleString)
                                        {
                                            ChangeLocale(CultureInfo.GetCultureInfo(localeId));
                                            // Saving the installer's choice under the user key
                                            // makes later runs take the user-key branch instead.
                                            userRegKey.SetValue("Preferred Language", localeId.ToString());
                                        }
                                    }
                                    else // Could not determine DM language, or DM not present -> Default to English
                                    {
                                        CultureManager.GetInstance().Culture = CultureInfo.GetCultureInfo("en-US");
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // First access creates the controller, which builds the main form, the presenter and
            // the update components.
            MediaSyncMainController mainController = MainController;

            mainController.ControllerExit += OnMainControllerExit;
            // The controller passes the options on to its main presenter.
            mainController.Options = this._options;

            if (_options.IsParentWindowRequested)
            {
                Program.Win32Window parentWindow = new Program.Win32Window(_options.ParentHandle);
                // Setting ParentWindow makes the controller show its form as a modal dialog owned
                // by this handle.
                __mainController.ParentWindow = parentWindow;
            }

            if (mainController.Options.DidConnectionFail)
                this._exitCode = Program.MusicSyncAppExitCode.DevicePinNotConnected;

            // With a parent window, Init blocks until the dialog closes; otherwise it shows the
            // form and returns at once.
            mainController.Init();

            _exitCode = mainController.ExitCode;

            // This only returns values that are not suited for closing the app, which include MES and
            // no parent window.
            if (_exitCode != Program.MusicSyncAppExitCode.Success)
                return false;

            // A true result leaves ExitCode at Success.
            return true;
        }

        private void OnMainControllerExit(object sender, ControllerExitEventHandlerArgs args)
        {
            // Ends the message loop running on this context, so the app can exit once the form
            // closes.
            this.ExitThread();
        }

        private void OnApplicationExit(object sender, EventArgs e)
        {
            __mainController.Dispose();
        }

        #region Singleton accessor logic

        /// <summary>
        /// Shared across all contexts; created by MainController and disposed on application exit.
        /// </summary>
        private static MediaSyncMainController __mainController;
        private static object __creatorLock = new object();

        #endregion
    }
}
