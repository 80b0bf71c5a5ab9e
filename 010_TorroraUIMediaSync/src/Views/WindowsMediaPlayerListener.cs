/*
 * Hosts a hidden, zero-sized Windows Media Player control and subscribes four stored handler
 * delegates to the player's media collection, playlist collection, playlist and media change
 * events. The host is created once, and the player object is fetched and the handlers attached
 * only after the host raises AttachInterfacesComplete. StopMediaPlayerUpdates reverses this: it
 * detaches the handlers, removes and disposes the host, and clears both references so a new host
 * can be built later.
 */
using System;
using System.Collections.Generic;
using WMPLib;
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Controls.Com;
using Torrora.UI.MediaSync.Utilities;
using Torrora.Media.Source;

namespace Torrora.UI.MediaSync.Views
{
    public class WindowsMediaPlayerListener : CustomControl, IWindowsMediaPlayerListener
    {
        /// <summary>
        /// The same delegate instances are used to subscribe and to unsubscribe, so each removal
        /// matches the earlier subscription.
        /// </summary>
        private _WMPOCXEvents_MediaCollectionChangeEventHandler _mediaCollectionChange;
        private _WMPOCXEvents_PlaylistChangeEventHandler _playlistChange;
        private _WMPOCXEvents_PlaylistCollectionChangeEventHandler _playlistCollectionChange;
        private _WMPOCXEvents_MediaChangeEventHandler _mediaChange;
        /// <summary>
        /// Null until the host has attached its interfaces and the OCX casts to WindowsMediaPlayer,
        /// and set back to null on removal.
        /// </summary>
        private WindowsMediaPlayer _remoteWMP;
        /// <summary>
        /// Serves as the created flag: CreateWmpControl builds a host only while this is null, and
        /// StopMediaPlayerUpdates acts only while it is set.
        /// </summary>
        private RemoteWindowsMediaPlayer _remoteWMPAxHost;
        private IWindowsMediaPlayerListenerPresenter _windowsMediaPlayerListenerPresenter;
        private System.ComponentModel.IContainer components;
        
        public WindowsMediaPlayerListener()
        {
            InitializeComponent();
        }
        public void StartMediaPlayerUpdates(ApplicationMonitorEventArgs applicationMonitorEventArgs)
        {
            InvokeHandler(new MethodInvoker(CreateWmpControl));
        }

        public void StopMediaPlayerUpdates()
        {
            // RemoveWMPControl dereferences the host without checking it, so this guard keeps
            // removal from running when no host exists.
            if (_remoteWMPAxHost != null)
            {
                InvokeHandler(new MethodInvoker(RemoveWMPControl));
            }
        }

        public void AttachPresenter(IWindowsMediaPlayerListenerPresenter presenter)
        {
            _windowsMediaPlayerListenerPresenter = presenter;
        }

        private void CreateWmpControl()
        {
            if (_remoteWMPAxHost == null)
            {
                _remoteWMPAxHost = new RemoteWindowsMediaPlayer();
                _remoteWMPAxHost.AttachInterfacesComplete += new EventHandler(RemoteWmpAxHostAttachInterfacesComplete);
                // Zero width and height keep the player out of sight; the control is there only
                // for its events.
                _remoteWMPAxHost.Width = 0;
                _remoteWMPAxHost.Height = 0;
                Controls.Add(_remoteWMPAxHost);
            }
        }

        private void RemoteWmpAxHostAttachInterfacesComplete(object sender, EventArgs e)
        {
            // The `as` cast yields null when the OCX is not a WindowsMediaPlayer, and then no
            // handlers are attached.
            _remoteWMP = _remoteWMPAxHost.GetOcx() as WindowsMediaPlayer;
            if (_remoteWMP != null)
            {
                _remoteWMP.MediaCollectionChange += _mediaCollectionChange;
                _remoteWMP.PlaylistCollectionChange += _playlistCollectionChange;
                _remoteWMP.PlaylistChange += _playlistChange;
                _remoteWMP.MediaChange += _mediaChange;
            }
        }
        
        private void RemoveWMPControl()
        {
            if (_remoteWMP != null)
            {
                // Handlers are detached before the reference is dropped, so the player no longer
                // calls into this control once it is removed.
                _remoteWMP.MediaCollectionChange -= _mediaCollectionChange;
                _remoteWMP.PlaylistCollectionChange -= _playlistCollectionChange;
                _remoteWMP.PlaylistChange -= _playlistChange;
                _remoteWMP.MediaChange -= _mediaChange;
                _remoteWMP = null;
            }
            // A new delegate over the same method still removes the earlier subscription, because
            // delegate equality compares target and method.
            _remoteWMPAxHost.AttachInterfacesComplete -= new EventHandler(RemoteWmpAxHostAttachInterfacesComplete);
            // The host is taken out of Controls before it is disposed, then nulled so a later
            // CreateWmpControl builds a fresh one.
            Controls.Remove(_remoteWMPAxHost);
            _remoteWMPAxHost.Dispose();
            _remoteWMPAxHost = null;
        }

        protected override void Dispose(bool disposing)
        {
            // components holds only the container created in InitializeComponent, and it is
            // released only on an explicit Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        
    }
}
