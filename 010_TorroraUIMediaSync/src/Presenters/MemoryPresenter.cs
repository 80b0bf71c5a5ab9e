namespace Torrora.UI.MediaSync.Presenters
{
    using Torrora.Application.Utilities;
    using Torrora.Media.Device;
    using Torrora.Media.Sync;
    using Torrora.UI.MediaSync.Views;

    internal class MemoryPresenter<T> : DisposableBase, IMemoryPresenter where T : class, ISyncService
    {
        private readonly IBBMusicSyncAPI _api;

        private readonly IMemoryDriveView _view;

        private MemoryBarPresenter<T> _memoryBarPresenter;

        private MemoryBarPresenter<T> _memoryDetailsPresenter;

        public MemoryPresenter(IMemoryDriveView view, IBBMusicSyncAPI api)
        {
            _view = view;
            _api = api;

            SubscribeToEvents();
        }

        public void SetCurrentDrive(IGallaViaDriveInfo drive)
        {
            _api.ChangeBlackBerryDrive(drive);
        }

        public bool DetailView
        {
            get { return _view.DetailView; }
            set { _view.DetailView = value; }
        }

        public void Start()
        {
            _view.AttachPresenter(this);

            _memoryBarPresenter = new MemoryBarPresenter<T>(_view.MemoryBarPane, _api);
            _memoryBarPresenter.Start();

            _memoryDetailsPresenter = new MemoryBarPresenter<T>(_view.MemoryDetailsPane, _api);
            _memoryDetailsPresenter.Start(); 
        }

        public IMemoryDriveView MemoryDriveView
        {
            get { return _view; }
        }

        private void SubscribeToEvents()
        {
            _api.DeviceConnectionFinished += OnDeviceConnectionFinished;
            _api.DefaultDriveSet += OnDefaultDriveSet;
        }

        private void OnDefaultDriveSet(object sender, System.EventArgs e)
        {
            IGallaViaInfo bbInfo = _api.SelectedDevice;

            if (bbInfo != null)
            {
                _view.SelectDefaultDrive(bbInfo.CurrentDrive);
            }
        }

        private void OnDeviceConnectionFinished(object sender, DeviceStatusEventArgs e)
        {
            IGallaViaInfo bbInfo = _api.SelectedDevice;

            if (bbInfo != null)
            {
                _view.InitializeDrives(bbInfo.Drives);
                _view.SelectDefaultDrive(bbInfo.CurrentDrive);
            }
        }

        private void UnsubscribeFromEvents()
        {
            _api.DeviceConnectionFinished -= OnDeviceConnectionFinished;
            _api.DefaultDriveSet -= OnDefaultDriveSet;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeFromEvents();
            }
        }
    }
}
