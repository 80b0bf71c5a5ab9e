/*
 * Controller contract: Init starts the controller, ControllerExit reports that it has ended, and
 * MainPresenter exposes the presenter it drives.
 */
using Torrora.UI.MediaSync.Views;
using Torrora.UI.MediaSync.Presenters;

namespace Torrora.UI.MediaSync
{
    internal interface IBaseController
    {
        void Init();
        event ControllerExitEventHandler ControllerExit;

        IMainPresenter MainPresenter
        {
            get;
        }
    }

    internal delegate void ControllerExitEventHandler(object sender, ControllerExitEventHandlerArgs args);
}
