/*
 * Static shortcuts that reach presenters through the main controller's main presenter. None of the
 * results are cached: every read walks the chain again from
 * MediaSyncApplicationContext.MainController. This means a caller gets whatever instances are
 * current at that moment, but every link in the chain must already exist when it reads.
 */
using Torrora.Application.Logging;
using Torrora.Application.Utilities;
using Torrora.Application.Utilities.Constants;
using Torrora.Media;
using Torrora.Media.Device;
using Torrora.Media.DynamicManageLogic;
using Torrora.Media.Sync;

namespace Torrora.UI.MediaSync.Presenters
{
    internal static class ApplicationPresenters
    {
        internal static IMainPresenter MainPresenter
        {
            get
            {
                // All the other properties start from this one, so if this link is missing, none
                // of them can be reached.
                return MediaSyncApplicationContext.MainController.MainPresenter;
            }
        }

        internal static IGlobalStatusPresenter GlobalPresenter
        {
            get
            {
                return ApplicationPresenters.MainPresenter.GlobalStatusPresenter;
            }
        }

        internal static IStatusPresenter ApplicationStatusPresenter
        {
            get
            {
                // This repeats the chain behind GlobalPresenter, so it resolves to the same global
                // status presenter.
                return ApplicationPresenters.MainPresenter.GlobalStatusPresenter.ApplicationStatusPresenter;
            }
        }

        internal static IDevicePresenter DevicePresenter
        {
            get
            {
                return ApplicationPresenters.MainPresenter.GlobalStatusPresenter.DevicePresenter;
            }
        }

        internal static IMtpConnectPresenter MtpConnectPresenter
        {
            get
            {
                return ApplicationPresenters.MainPresenter.GlobalStatusPresenter.MtpConnectPresenter;
            }
        }

        internal static IPasswordPresenter PasswordPresenter
        {
            get
            {
                return ApplicationPresenters.MainPresenter.GlobalStatusPresenter.PasswordPresenter;
            }
        }

        internal static IProgressPresenter ProgressPresenter
        {
            get
            {
                return ApplicationPresenters.MainPresenter.GlobalStatusPresenter.ProgressPresenter;
            }
        }

        internal static IRetryPresenter RetryPresenter
        {
            get
            {
                return ApplicationPresenters.MainPresenter.GlobalStatusPresenter.RetryPresenter;
            }
        }

    }
}
