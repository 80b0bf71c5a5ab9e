/*
 * Lets the user set a phone name, a storage drive, a reserved-space slider and a preferred music
 * library, all read from and written back to an attached IOptionsPresenter. Attach must run before
 * RefreshOptions, which fills the name, the drive list, the slider and the library choices from
 * the presenter. The slider stores reserved space as a percentage in steps of Maximum/4.
 * RefreshReservedSpaceValues turns that percentage into a size for the selected drive and shows it
 * in a label. OK copies the controls into the presenter and applies them, while any other close
 * cancels pending changes first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrora.Application.Utilities;
using Torrora.Media;
using Torrora.Media.Device;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Models;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Properties;
using Torrora.UI.MediaSync.Theme;
using Torrora.UI.MediaSync.Utilities;
using Language = Torrora.UI.MediaSync.Resources.Language;

namespace Torrora.UI.MediaSync.Views
{
	public partial class FirstLaunchDialog : CustomForm, IOptionsView, IBaseOptionView<IOptionsPresenter>
	{
		#region Members

		readonly List<Label> _headings = new List<Label>();
		readonly List<PictureBox> _separators = new List<PictureBox>();

		DeleteProgressPane _deleteProgressPane = new DeleteProgressPane();

		IOptionsPresenter _presenter;
		/// <summary>
		/// Set only by OnApply, just before Close, so OnClosed can tell an OK close from any other
		/// close.
		/// </summary>
		bool _changesApplied;
		/// <summary>
		/// Last slider value seen by OnDriveChanged, used to spot a drive change that leaves the
		/// slider where it was.
		/// </summary>
		int _trackBarValue;

		#endregion

		#region Construction

		public FirstLaunchDialog()
		{
			InitializeComponent();

			// Relabels every control, the music choices included, whenever the application locale
			// changes.
			MediaSyncApplicationContext.LocaleChanged += InitializeStrings;

			CategorizeComponents();
			SubscribeToEvents();
		}

		#endregion

		#region IOptionsView

		public void SetReservedSpace(IGallaViaDriveInfo drive)
		{
			InitializeReservedSpace(drive);
		}

		public void RefreshOptions()
		{
			InvokeHandler(() => {
				// Before Attach there is nothing to read, so the call does nothing.
				if (_presenter == null) {
					return;
				}

				_txtDeviceName.Text = _presenter.DeviceName;
				InitializeDrives();
				InitializeReservedSpace(_presenter.CurrentDrive);
				InitializeMusicSources();
			});
		}

		public void UpdateDrive()
		{
			InitializeDrives();
		}

		public string ImportPath
		{
			set
			{
				// This view has no import path, so setting it always throws.
				throw new InvalidOperationException();
			}
		}

		public IDeleteProgressView DeleteProgressPane
		{
			get
			{
				return _deleteProgressPane;
			}
		}

		public void Attach(IOptionsPresenter presenter)
		{
			_presenter = presenter;
		}

		public void Close()
		{
			InvokeHandler(base.Close);
		}

		#endregion

		#region Initialization

		protected override void InitializeTheme()
		{
			if (DesignMode) {
				return;
			}

			base.InitializeTheme();

			Font = Fonts.DefaultFont;

			foreach (var heading in _headings) {
				heading.ForeColor = Colors.OptionsHeadingColor;
			}

			{
				// Windows versions with a major version below 6 get the XP-styled separator line.
				var separatorImage = (Environment.OSVersion.Version.Major < 6) ? Properties.Resources.horizontalgrayline_xp : Properties.Resources.horizontalgrayline;
				foreach (var separator in _separators) {
					separator.Image = separatorImage;
				}

				_lblConfigureSettings.Font = Fonts.DefaultFontPlus3;
				_lblWelcomeSummary.ForeColor = Colors.ForeColorForBlackBackground;
			}
		}

		protected override void InitializeStrings()
		{
			base.InitializeStrings();

			_lblWelcomeSummary.Text = Language.WelcomeSummary;
			_lblConfigureSettings.Text = Language.ConfigureSettings;
			_lblMusicHeading.Text = Language.Music;
			_lblPreferredMusicLibrary.Text = Language.PreferredMusicLibraryLabel;
			InitializeMusicSources();
			_btnOK.Text = Language.OKButtonLabel;
			_lblDeviceName.Text = Language.SmartphoneNameLabel;
			_lblDriveChooser.Text = Language.StoreMediaLabel;
			_lblReservedMemoryHeading.Text = Language.ReservedMemory;
			_lblReservedSpaceDescription.Text = Language.ReservedMemoryDescription;
			_lblReservedSpaceLegend.Text = Language.ReservedLabel;
			Text = Language.WelcomeLabel;
		}

		#endregion

		#region Overrides

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;

			// Any close not made through OK calls CancelChanges on the presenter and then
			// ApplyChanges.
			if ((_presenter != null) && (_changesApplied == false)) {
				_presenter.CancelChanges();
				_presenter.ApplyChanges();
			}
		}

		#endregion

		#region Favor composition over inheritance

		void CategorizeComponents()
		{
			_headings.Add(_lblMusicHeading);
			_headings.Add(_lblReservedMemoryHeading);
			_headings.Add(_lblConfigureSettings);

			_separators.Add(_picSeparator);
			_separators.Add(_picSeparator1);
			_separators.Add(_picSeparator2);
		}

		void SubscribeToEvents()
		{
			_trkReservedSpace.ValueChanged += OnReservedSpaceValueChanged;
			_btnOK.Click += OnApply;
			_cboDrives.SelectedIndexChanged += OnDriveChanged;
		}

		void OnReservedSpaceValueChanged(object sender, EventArgs args)
		{
			RefreshReservedSpaceValues();
		}

		void RefreshReservedSpaceValues()
		{
			// The top tick is not allowed. The slider is pushed back by SmallChange, which raises
			// ValueChanged again and recomputes the label in that nested call, so this call
			// returns. With Maximum 20 and the default SmallChange of 1, the largest usable tick
			// is 19.
			if (_trkReservedSpace.Value == _trkReservedSpace.Maximum) {
				_trkReservedSpace.Value = _trkReservedSpace.Maximum - _trkReservedSpace.SmallChange;
				return;
			}

			// Each tick is Maximum/4 percent, which is 5 with Maximum 20, so tick 4 gives 20%. If
			// the drive's retail size parses as 16, the portion is 20*16/100 = 3.2, shown as 3.2
			// in the drive's units followed by (20%).
			double percentValue = _trkReservedSpace.Value * (_trkReservedSpace.Maximum / 4);
			// Items hold the DriveInfo wrappers built by InitializeDrives; with none selected there
			// is nothing to show.
			if (_cboDrives.SelectedIndex < 0) {
				return;
			}
			var bbDriveInfo = _cboDrives.Items[_cboDrives.SelectedIndex] as DriveInfo;
			int driveCapacityRetailValue = int.Parse(Parser.RetailSize(bbDriveInfo.Drive.Capacity));
			var driveCapacityUnits = this.GetStorageUnits(bbDriveInfo.Drive.Capacity);
			double retailValuePortion = (percentValue * driveCapacityRetailValue) / 100;
			_lblReservedSpaceValue.Text = this.GetStorageString(retailValuePortion, (int)percentValue, driveCapacityUnits);
		}

		void InitializeDrives()
		{
			InvokeHandler(() => {
				IGallaViaDriveInfo selectedDrive = _presenter.CurrentDrive;
				DriveInfo currentDrive = null;
				_cboDrives.SuspendLayout();
				// The list is rebuilt from the presenter on every call. The entry whose drive is
				// the same object as CurrentDrive becomes the selection, otherwise the first entry
				// does. Setting SelectedIndex raises SelectedIndexChanged and so runs
				// OnDriveChanged.
				_cboDrives.Items.Clear();
				int currentDriveIndex = -1;
				int itemCount = 0;
				foreach (IGallaViaDriveInfo drive in _presenter.Drives) {
					var blackBerryDriveInfo = new DriveInfo(drive);
					if (drive == selectedDrive) {
						currentDrive = blackBerryDriveInfo;
						currentDriveIndex = itemCount;
					}
					_cboDrives.Items.Add(blackBerryDriveInfo);
					++itemCount;
				}

				if (_cboDrives.Items.Count > 0) {
					if (currentDrive != null) {
						_cboDrives.SelectedIndex = currentDriveIndex;
					}
					else {
						_cboDrives.SelectedIndex = 0;
					}
				}
				_cboDrives.ResumeLayout();
			});
		}

		void InitializeMusicSources()
		{
			InvokeHandler(() => {
				// The four arrays are parallel, with index 0 for iTunes and index 1 for Windows
				// Media Player. A library missing from InstalledMusicSources is disabled and given
				// its wrong-version text, but it is still checked if it is the current source.
				string[] wrongVersions = new string[] { Language.ItunesWrongVersion, Language.WmpWrongVersion };
				RadioButton[] choices = new RadioButton[] { _optITunes, _optWMP };
				MediaSource[] sources = new MediaSource[] { MediaSource.ITunes, MediaSource.WindowsMediaPlayer };
				string[] correctVersions = new string[] { Language.ItunesNoR, Language.WMPNoR };
				var installedSource = _presenter.InstalledMusicSources;
				MediaSource currentSource = _presenter.CurrentMusicSource;
				for (int i = 0; i < choices.Length; i++) {
					MediaSource source = sources[i];
					bool installed = installedSource.Contains(source);
					RadioButton button = choices[i];
					button.Text = installed ? correctVersions[i] : wrongVersions[i];
					button.Enabled = installed;
					if (source == currentSource) {
						button.Checked = true;
					}
				}
			});
		}

		void InitializeReservedSpace(IGallaViaDriveInfo drive)
		{
			InvokeHandler(() => {
				// The range labels use the same MB/GB cut-off as GetStorageUnits.
				int driveCapacityRetailValue = int.Parse(Parser.RetailSize(drive.Capacity));
				string driveCapacityUnits = (drive.Capacity < Parser.MegaByteDriveMax + Parser.Margin) ?
					Language.MB : Language.GB;
				_lblMinReservedSpace.Text = "0" + driveCapacityUnits;
				_lblMaxReservedSpace.Text = driveCapacityRetailValue + driveCapacityUnits;
				// Maps the stored percentage back to a tick: a ReservedSpace of 25 with Maximum 20
				// gives 25 / 5 = tick 5.
				_trkReservedSpace.Value = (int)_presenter.ReservedSpace / (_trkReservedSpace.Maximum / 4);
			});
		}

		string GetStorageUnits(long byteValue)
		{
			return byteValue < Parser.MegaByteDriveMax + Parser.Margin ? Language.MB : Language.GB;
		}

		string GetStorageString(double retailValuePortion, int percentValue, string driveCapacityUnits)
		{
			string toReturn;
			// A portion of at least one unit prints as it is. A smaller nonzero portion switches
			// to MB by multiplying by 1024 and truncating, so 0.1 GB becomes 102 MB. Zero prints
			// with no percentage.
			if (retailValuePortion >= 1) {
				toReturn = string.Format("{0} {1} ({2}%)", retailValuePortion, driveCapacityUnits, percentValue);
			}
			else if (retailValuePortion > 0) {
				toReturn = string.Format("{0} {1} ({2}%)", (int)(retailValuePortion * 1024), Language.MB, percentValue);
			}
			else {
				toReturn = string.Format("0 {0}", driveCapacityUnits);
			}
			return toReturn;
		}

		#endregion

		#region Event Handling

		void OnApply(object sender, EventArgs e)
		{
			_presenter.DeviceName = _txtDeviceName.Text;
			int driveIndex = _cboDrives.SelectedIndex;
			// With no drive selected, the presenter keeps its current drive.
			if (driveIndex != -1) {
				_presenter.CurrentDrive = (_cboDrives.Items[driveIndex] as DriveInfo).Drive;
			}

			// Stores a percentage rather than a size, so tick 3 saves 15.
			long reservedSpace = _trkReservedSpace.Value * (_trkReservedSpace.Maximum / 4);
			if (reservedSpace > 0 || reservedSpace <= 100) {//this check is just defensive, it should never happen
				_presenter.ReservedSpace = reservedSpace;
			}

			// If neither option is checked, the presenter's music source is left as it was.
			if (_optITunes.Checked) {
				_presenter.CurrentMusicSource = MediaSource.ITunes;
			}
			else if (_optWMP.Checked) {
				_presenter.CurrentMusicSource = MediaSource.WindowsMediaPlayer;
			}

			// ApplyChanges runs before the flag is set and Close is called. The flag must be true
			// before Close so that OnClosed does not cancel what was just applied.
			_presenter.ApplyChanges();
			RefreshOptions();
			_changesApplied = true;
			Close();
		}

		void OnDriveChanged(object sender, EventArgs args)
		{
			if (_cboDrives.SelectedIndex < 0) {
				return;
			}
			var bbDrive = _cboDrives.Items[_cboDrives.SelectedIndex] as DriveInfo;
			if (bbDrive != null) {
				_presenter.SetReservedSpaceForDrive(bbDrive.Drive, true);
				/*if the TrackBar value is the same as it was before, this event will not fire and we would not refresh our values
				which has the unwanted side effect of lblReservedSpaceValue not changing.  The percentages in the trackbar are the
				the same, but the sizes are different.  This hack fixes that.*/
				if (_trkReservedSpace.Value == _trackBarValue) {
					RefreshReservedSpaceValues();
				}
				else {
					_trackBarValue = _trkReservedSpace.Value;
				}
			}
		}

		#endregion
	}
}
