/*
 * Shows and edits the app's options in a two-tab dialog: general settings (language, update
 * checks, music library, picture import folder, shrinking) and phone settings (name, storage
 * drive, reserved memory, media deletion). An attached IOptionsPresenter supplies every value:
 * RefreshOptions copies presenter state into the controls. OnApply writes the control state back,
 * calls ApplyChanges and closes. Closing any other way makes OnClosed call CancelChanges. The
 * reserved-memory slider has 21 positions of 5 percent each. RefreshReservedSpaceValues turns the
 * slider position and the selected drive's capacity into the reserved and available labels, and
 * changes of drive or slider keep those labels in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Torrora.Media;
using Torrora.Media.Device;
using Torrora.Media.Sync;
using Torrora.Media.Sync.Events;
using Torrora.Media.Transport;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Models;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Utilities;
using Torrora.UI.MediaSync.Views;
using Torrora.UI.MediaSync.Properties;
using Torrora.UI.MediaSync.Theme;
using OperatingSystem = Torrora.Application.Utilities.OperatingSystem;
using Torrora.Application.Utilities;

namespace Torrora.UI.MediaSync.Views
{
  public class SettingsDialog : CustomForm, IOptionsView
  {
    #region Locale info

    /// <summary>
    /// Wraps a CultureInfo for the language combo box, so the list shows a localized name while the
    /// selected item still carries its culture for OnApply.
    /// </summary>
    private class LocaleInfo
    {
      #region Static fields

      /// <summary>
      /// Maps an LCID to a delegate rather than a string, so the name is read from Language each
      /// time ToString runs and follows the current UI language after a locale change.
      /// </summary>
      private static readonly Dictionary<int, LocalizedStringProvider> __langDictionary;

      #endregion

      #region Fields

      public readonly CultureInfo Culture;

      #endregion

      #region Constructors

      static LocaleInfo()
      {
        __langDictionary = new Dictionary<int, LocalizedStringProvider>();
        __langDictionary.Add(1029, delegate { return Language.Czech; });
        __langDictionary.Add(1033, delegate { return Language.English; });
        __langDictionary.Add(3082, delegate { return Language.Spanish; });
        __langDictionary.Add(1036, delegate { return Language.French; });
        __langDictionary.Add(1031, delegate { return Language.German; });
        __langDictionary.Add(1038, delegate { return Language.Hungarian; });
        __langDictionary.Add(1057, delegate { return Language.Indonesian; });
        __langDictionary.Add(1040, delegate { return Language.Italian; });
        __langDictionary.Add(1041, delegate { return Language.Japanese; });
        __langDictionary.Add(1042, delegate { return Language.Korean; });
        __langDictionary.Add(1043, delegate { return Language.Dutch; });
        __langDictionary.Add(1045, delegate { return Language.Polish; });
        __langDictionary.Add(1046, delegate { return Language.Portuguese_br; });
        __langDictionary.Add(2070, delegate { return Language.Portuguese_pt; });
        __langDictionary.Add(1049, delegate { return Language.Russian; });
        __langDictionary.Add(1055, delegate { return Language.Turkish; });
        __langDictionary.Add(1028, delegate { return Language.Chinese_tw; });
        __langDictionary.Add(2052, delegate { return Language.Chinese_cn; });
      }

      public LocaleInfo(CultureInfo culture)
      {
        Culture = culture;
      }

      #endregion

      #region Public methods

      public override string ToString()
      {
        // Known LCIDs give the localized name (1033 gives Language.English). Any other culture
        // falls back to its framework DisplayName.
        return __langDictionary.ContainsKey(Culture.LCID) ? __langDictionary[Culture.LCID]() : Culture.DisplayName;
      }

      #endregion
    }

    #endregion

    #region Fields

    private readonly List<Label> _headings;
    private readonly List<PictureBox> _separators;

    /// <summary>
    /// Set only by OnApply, just before Close, so that OnClosed can tell an OK close from a Cancel
    /// or window-close and skip CancelChanges.
    /// </summary>
    private bool _changesApplied;
    /// <summary>
    /// Created once with the dialog and reused for every deletion. DeleteProgressPane exposes it so
    /// the presenter can drive its progress.
    /// </summary>
    private DeleteProgressPane _deleteProgressPane = new DeleteProgressPane();
    private IOptionsPresenter _presenter;
    /// <summary>
    /// Slider position remembered after the last drive change. OnDriveChanged compares against it
    /// to learn whether ValueChanged already fired.
    /// </summary>
    private int _trackBarValue;

    #endregion

    #region Controls

    private IContainer components;
    private TableLayoutPanel _tblOuter;
    private TableLayoutPanel _tblButtons;
    private Button _btnOK;
    private Button _btnCancel;
    private TabControl _tabSettings;
    private TabPage _tabDevice;
    private TabPage _tabGeneral;
    private TableLayoutPanel _tblMediaSyncOuter;
    private TableLayoutPanel _tblMediaSyncInner;
    private TableLayoutPanel _tblLanguage;
    private Label _lblLanguage;
    private ComboBox _cboLanguages;
    private TableLayoutPanel _tblMusic;
    private TableLayoutPanel _tblMusicHeading;
    private Label _lblMusicHeading;
    private TableLayoutPanel _tblSeparator;
    private PictureBox _picSeparator;
    private TableLayoutPanel _tblMusicSourceOuter;
    private PictureBox _picMusicIcon;
    private Label _lblPreferredMusicLibrary;
    private TableLayoutPanel _tblMusicSourceOptions;
    private RadioButton _optITunes;
    private RadioButton _optWMP;
    private TableLayoutPanel _tblPicture;
    private TableLayoutPanel _tblPicturesHeading;
    private Label _lblPicturesHeading;
    private TableLayoutPanel _tblSeparator1;
    private PictureBox _picSeparator1;
    private TableLayoutPanel _tblPictureOptionsOuter;
    private PictureBox _picPictureIcon;
    private TableLayoutPanel _tblPicturesOptionsInner;
    private Label _lblPictureImportMessage;
    private TableLayoutPanel _tblImportPath;
    private Label _lblPictureImportPath;
    private Button _btnBrowse;
    private CheckBox _chkScaleImages;
    private TableLayoutPanel _tblBlackBerryOuter;
    private TableLayoutPanel _tblBlackBerryInner;
    private TableLayoutPanel _tblDeviceDriveOptions;
    private Label _lblDeviceName;
    private Label _lblDriveChooser;
    private ComboBox _cboDrives;
    private TextBox _txtDeviceName;
    private TableLayoutPanel _tblReservedSpaceOuter;
    private TableLayoutPanel _tblReservedSpaceHeading;
    private Label _lblReservedMemoryHeading;
    private TableLayoutPanel _tblSeparator2;
    private PictureBox _picSeparator2;
    private Label _lblReservedSpaceDescription;
    private TableLayoutPanel _tblReservedSpaceSlider;
    private Label _lblMinReservedSpace;
    private Label _lblMaxReservedSpace;
    private TrackBar _trkReservedSpace;
    private TableLayoutPanel _tblReservedSpaceValues;
    private Label _lblReservedSpaceLegend;
    private Label _lblReservedSpaceValue;
    private Label _lblAvailableSpaceLegend;
    private Label _lblAvailableSpaceValue;
    private TableLayoutPanel _tblClearMediaOuter;
    private TableLayoutPanel _tblClearMemoryHeading;
    private TableLayoutPanel _tblSeparator3;
    private PictureBox _picSeparator3;
    private Label _lblClearMemoryHeading;
    private Label _lblClearMemoryDescription;
    private CheckBox _chkAutoUpdate;
    private TableLayoutPanel _tblDeleteMedia;
    private Button _btnDeleteMusic;
    private Button _btnDeletePictures;

    #endregion

    #region Constructors

    /// <summary>
    /// The heading and separator lists must exist before CategorizeComponents fills them. That call
    /// must follow InitializeComponent, which creates the controls. Subscribing to LocaleChanged
    /// relabels the open dialog whenever the application language changes.
    /// </summary>
    public SettingsDialog()
    {
      _headings = new List<Label>();
      _separators = new List<PictureBox>();

      InitializeComponent();
      MediaSyncApplicationContext.LocaleChanged += InitializeStrings;
      CategorizeComponents();
      SubscribeToEvents();
    }

    #endregion

    #region IOptionsView implementation

    /// <summary>
    /// Returns without touching controls until Attach has supplied a presenter. Drives are filled
    /// before the reserved space is set, and the selection change that filling triggers runs
    /// OnDriveChanged. The shrink checkbox is the inverse of PreservePictureQuality: checked means
    /// quality is not preserved.
    /// </summary>
    public void RefreshOptions()
    {
      InvokeHandler(delegate
                      {
                        if (_presenter == null)
                        {
                          return;
                        }

                        _txtDeviceName.Text = _presenter.DeviceName;
                        InitializeDrives();
                        InitializeReservedSpace(_presenter.CurrentDrive);
                        InitializeLocale();
                        _chkAutoUpdate.Checked = _presenter.UpdateAutomatically;
                        InitializeMusicSources();
                        InitializePictureImport();
                        _chkScaleImages.Enabled = _presenter.PreservePictureQualityChangesAllowed;
                        _chkScaleImages.Checked = !_presenter.PreservePictureQuality;
                      });
    }

    /// <summary>
    /// Rebuilds the drive list from the presenter's current drives, keeping the current drive
    /// selected when it is still present.
    /// </summary>
    public void UpdateDrive()
    {
      InitializeDrives();
    }

    /// <summary>
    /// Write-only: the presenter pushes a new import path here, and the view only displays it.
    /// </summary>
    public string ImportPath
    {
      set
      {
        InvokeHandler(delegate
                        {
                          _lblPictureImportPath.Text = value;
                        });
      }
    }

    public IDeleteProgressView DeleteProgressPane
    {
      get { return _deleteProgressPane; }
    }

    public void SetReservedSpace(IGallaViaDriveInfo drive)
    {
      InitializeReservedSpace(drive);
    }

    #endregion

    #region IBaseOptionView<IOptionsPresenter> implementation

    /// <summary>
    /// Must be called before the dialog is used. Most handlers dereference _presenter without a
    /// null check, and only RefreshOptions and OnClosed tolerate its absence.
    /// </summary>
    public void Attach(IOptionsPresenter presenter)
    {
      _presenter = presenter;
    }

    #endregion

    #region IView implementation

    /// <summary>
    /// The Visible check makes a second close, or a close of a dialog never shown, do nothing.
    /// </summary>
    public void Close()
    {
      InvokeHandler(delegate
                      {
                        if (Visible)
                        {
                          base.Close();
                        }
                      });
    }

    #endregion

    #region Overridden methods

    /// <summary>
    /// Design mode returns early, so the designer never touches the theme, fonts or registry.
    /// Separators get the XP line image when the OS major version is below 6. The available-space
    /// legend and value are always hidden at run time, so only the reserved value is shown.
    /// </summary>
    protected override void InitializeTheme()
    {
      if (DesignMode)
      {
        return;
      }

      base.InitializeTheme();
      Font = Fonts.DefaultFont;

      foreach (Label heading in _headings)
      {
        heading.ForeColor = Colors.OptionsHeadingColor;
      }

      var imageToApply = Environment.OSVersion.Version.Major < 6 ? Properties.Resources.horizontalgrayline_xp : Properties.Resources.horizontalgrayline;
      foreach (PictureBox separator in _separators)
      {
        separator.Image = imageToApply;
      }

      if (!DesignMode)
      {
        // On XP the slider background follows the classic theme (system control colour) or the
        // styled theme (WhiteSmoke). Later systems always use white.
        if (SystemEnvironment.Instance.OsVersion == OperatingSystem.Windows_XP)
        {
          bool isClassic = RegistryManager.IsWindowsClassicTheme();
          _trkReservedSpace.BackColor = isClassic ? SystemColors.Control : Color.WhiteSmoke;
        }
        else
        {
          _trkReservedSpace.BackColor = Color.White;
        }

        _lblAvailableSpaceLegend.Visible = false;
        _lblAvailableSpaceValue.Visible = false;
      }
    }

    /// <summary>
    /// Besides relabelling every control, it reruns InitializeMusicSources and
    /// RefreshReservedSpaceValues. Their texts are built from Language strings and units, so they
    /// must be rebuilt after a language change.
    /// </summary>
    protected override void InitializeStrings()
    {
      base.InitializeStrings();

      _tabGeneral.Text = Language.General;
      _tabDevice.Text = Language.Device;

      _lblLanguage.Text = Language.LanguageLabel;
      _lblMusicHeading.Text = Language.Music;
      _lblPreferredMusicLibrary.Text = Language.PreferredMusicLibraryLabel;

      InitializeMusicSources();

      _lblPicturesHeading.Text = Language.Pictures;
      _lblPictureImportMessage.Text = Language.PictureImportPathLabel;
      _btnBrowse.Text = Language.BrowseButtonLabel;
      _chkScaleImages.Text = Language.ScalePicturesLabel;
      _chkAutoUpdate.Text = Language.AutoUpdate;

      _btnOK.Text = Language.OKButtonLabel;
      _btnCancel.Text = Language.CancelButtonLabel;

      _lblDeviceName.Text = Language.SmartphoneNameLabel;
      _lblDriveChooser.Text = Language.StoreMediaLabel;

      _lblReservedMemoryHeading.Text = Language.ReservedMemory;
      _lblReservedSpaceDescription.Text = Language.ReservedMemoryDescription;
      _lblReservedSpaceLegend.Text = Language.ReservedLabel;
      _lblAvailableSpaceLegend.Text = Language.AvailableMemory;

      _lblClearMemoryHeading.Text = Language.ClearMemory;
      _lblClearMemoryDescription.Text = Language.ClearMemoryDescription;
      _btnDeleteMusic.Text = Language.DeleteMusic;
      _btnDeletePictures.Text = Language.DeletePictures;

      Text = Language.OptionsLabel;

      RefreshReservedSpaceValues();
    }

    /// <summary>
    /// Any close without a prior OnApply, including the Cancel button (bound as CancelButton) and
    /// the title-bar close, rolls the presenter back with CancelChanges.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      base.OnClosed(e);

      if (_presenter != null && !_changesApplied)
      {
        _presenter.CancelChanges();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;
      }

      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Groups the four section headings and four separators so InitializeTheme can colour and
    /// re-image them in one loop. A new section needs its heading and separator added here to be
    /// themed.
    /// </summary>
    private void CategorizeComponents()
    {
      _headings.Add(_lblMusicHeading);
      _headings.Add(_lblPicturesHeading);
      _headings.Add(_lblReservedMemoryHeading);
      _headings.Add(_lblClearMemoryHeading);

      _separators.Add(_picSeparator);
      _separators.Add(_picSeparator1);
      _separators.Add(_picSeparator2);
      _separators.Add(_picSeparator3);
    }

    /// <summary>
    /// The MouseMove hooks on several panels give the shrink checkbox a chance to become enabled
    /// while the pointer moves over the picture area.
    /// </summary>
    private void SubscribeToEvents()
    {
      _trkReservedSpace.ValueChanged += OnReservedSpaceValueChanged;
      _btnOK.Click += OnApply;
      _btnDeleteMusic.Click += OnDeleteMusic;
      _btnDeletePictures.Click += OnDeletePictures;
      _btnBrowse.Click += OnBrowseFolderClicked;
      _cboDrives.SelectedIndexChanged += OnDriveChanged;
      _tblOuter.MouseMove += OnCheckForShrinkEnable;
      _tblPicture.MouseMove += OnCheckForShrinkEnable;
      _tblMusic.MouseMove += OnCheckForShrinkEnable;
      _tblPicturesOptionsInner.MouseMove += OnCheckForShrinkEnable;
    }

    /// <summary>
    /// Only ever enables: once the presenter allows changes, the checkbox is enabled on the next
    /// mouse move. If the presenter later disallows them, it stays enabled until RefreshOptions
    /// runs.
    /// </summary>
    private void OnCheckForShrinkEnable(object sender, EventArgs e)
    {
      if (!_chkScaleImages.Enabled)
      {
        _chkScaleImages.Enabled = _presenter.PreservePictureQualityChangesAllowed;
      }
    }

    private void OnReservedSpaceValueChanged(object sender, EventArgs args)
    {
      RefreshReservedSpaceValues();
    }

    /// <summary>
    /// The slider never rests on its maximum. Reaching it sets Value back by SmallChange (default
    /// 1, so 20 becomes 19, or 95 percent). That assignment raises ValueChanged again, and the
    /// reentrant call computes the labels. Percent is Value times Maximum/4, which is 5 with
    /// Maximum 20. Example: Value 4 gives 20 percent; with a capacity of 8 the reserved part is 1.6
    /// and the available part 6.4 at 80 percent.
    /// </summary>
    private void RefreshReservedSpaceValues()
    {
      if (_trkReservedSpace.Value == _trkReservedSpace.Maximum)
      {
        _trkReservedSpace.Value = _trkReservedSpace.Maximum - _trkReservedSpace.SmallChange;
        return;
      }

      double driveReservedPercent = _trkReservedSpace.Value*(_trkReservedSpace.Maximum/4);
      // Reads the selected drive item directly; with no drive selected there is nothing to show.
      if (_cboDrives.SelectedIndex < 0)
      {
        return;
      }
      var drive = _cboDrives.Items[_cboDrives.SelectedIndex] as MediaSync.Models.DriveInfo;

      var driveCapacity = int.Parse(Parser.RetailSize(drive.Drive.Capacity));

      // If we are using 256 MB, it'll show up as .25 GB. Instead of doing this, show it in MB.
      string driveCapacityUnits = GetStorageUnits(drive.Drive.Capacity);
      // The amount is in the drive's own display unit chosen by GetStorageUnits: GB for large
      // drives and MB for drives under the MegaByteDriveMax plus Margin threshold.
      double reservedValue = (driveReservedPercent*driveCapacity)/100;

      _lblReservedSpaceValue.Text = GetStorageString(reservedValue, (int) driveReservedPercent, driveCapacityUnits);

      _lblAvailableSpaceValue.Text = GetStorageString(driveCapacity - reservedValue, (int) (100 - driveReservedPercent),
                                                      driveCapacityUnits);
    }

    /// <summary>
    /// Items that are not DriveInfo are ignored. The presenter is told to load the new drive's
    /// reserved space. If that leaves the slider where it was, ValueChanged does not fire, so the
    /// labels are refreshed here with the new drive's capacity. Otherwise the ValueChanged handler
    /// has already refreshed them.
    /// </summary>
    private void OnDriveChanged(object sender, EventArgs args)
    {
      if (_cboDrives.SelectedIndex < 0)
      {
        return;
      }
      var driveInfo = _cboDrives.Items[_cboDrives.SelectedIndex] as MediaSync.Models.DriveInfo;
      if (driveInfo == null)
      {
        return;
      }

      _trackBarValue = _trkReservedSpace.Value;
      _presenter.SetReservedSpaceForDrive(driveInfo.Drive, true);
      if (_trkReservedSpace.Value == _trackBarValue)
      {
        RefreshReservedSpaceValues();
      }

      _trackBarValue = _trkReservedSpace.Value;
    }

    /// <summary>
    /// Selection is matched by reference against the presenter's CurrentDrive. If the current drive
    /// is absent, the first drive is chosen, and an empty list leaves no selection. Setting
    /// SelectedIndex after Clear raises SelectedIndexChanged, so OnDriveChanged runs for the chosen
    /// drive. The combo is disabled when there is one drive or none, since there is nothing to
    /// choose.
    /// </summary>
    private void InitializeDrives()
    {
      InvokeHandler(delegate
                      {
                        IGallaViaDriveInfo currentDrive = _presenter.CurrentDrive;
                        MediaSync.Models.DriveInfo currentDriveItem = null;

                        _cboDrives.SuspendLayout();
                        _cboDrives.Items.Clear();

                        int selectedIndex = -1;
                        int itemIndex = 0;

                        foreach (IGallaViaDriveInfo drive in _presenter.Drives)
                        {
                          var item = new MediaSync.Models.DriveInfo(drive);

                          if (drive == currentDrive)
                          {
                            currentDriveItem = item;
                            selectedIndex = itemIndex;
                          }

                          _cboDrives.Items.Add(item);
                          ++itemIndex;
                        }

                        if (_cboDrives.Items.Count > 0)
                        {
                          if (currentDriveItem != null)
                          {
                            _cboDrives.SelectedIndex = selectedIndex;
                          }
                          else
                          {
                            _cboDrives.SelectedIndex = 0;
                          }
                        }

                        _cboDrives.Enabled = (_cboDrives.Items.Count > 1);
                        _cboDrives.ResumeLayout();
                      });
    }

    /// <summary>
    /// Selection priority is the presenter's current locale, then the LCID 1033 entry, then the
    /// first item. The current-culture match always overwrites, while the 1033 entry only fills an
    /// empty slot, so iteration order does not matter. The combo is Sorted, so insertion order
    /// differs from display order. The chosen item is therefore found with IndexOf, not by its loop
    /// position.
    /// </summary>
    private void InitializeLocale()
    {
      _cboLanguages.SuspendLayout();
      _cboLanguages.Items.Clear();

      CultureInfo currentCulture = _presenter.CurrentLocale;
      int itemCounter = 0;

      LocaleInfo locale = null;
      foreach (CultureInfo culture in _presenter.Locales)
      {
        var item = new LocaleInfo(culture);
        if (culture.LCID == currentCulture.LCID)
        {
          locale = item;
        }

        if (culture.LCID == 1033)
        {
          locale = locale ?? item;
        }

        _cboLanguages.Items.Add(item);
        itemCounter++;
      }

      if (locale != null)
      {
        _cboLanguages.SelectedIndex = _cboLanguages.Items.IndexOf(locale);
      }
      else
      {
        if (itemCounter > 0)
        {
          _cboLanguages.SelectedIndex = 0;
        }
      }

      _cboLanguages.ResumeLayout();
    }

    /// <summary>
    /// The four arrays are parallel, indexed 0 for iTunes and 1 for Windows Media Player. A source
    /// that is not installed is disabled and shows its wrong-version message instead of its name.
    /// The presenter's current source is checked even when that button is disabled. Nothing here
    /// unchecks the other button.
    /// </summary>
    private void InitializeMusicSources()
    {
      InvokeHandler(delegate
                      {
                        string[] wrongVersions = new[] {Language.ItunesWrongVersion, Language.WmpWrongVersion};
                        var controls = new[] {_optITunes, _optWMP};
                        MediaSource[] sources = new[] {MediaSource.ITunes, MediaSource.WindowsMediaPlayer};
                        string[] correctVersions = new[] {Language.ItunesNoR, Language.WMPNoR};

                        System.Collections.Generic.HashSet<MediaSource> installedSources = _presenter.InstalledMusicSources;
                        MediaSource currentSource = _presenter.CurrentMusicSource;
                        for (int index = 0; index < controls.Length; ++index)
                        {
                          MediaSource source = sources[index];
                          bool installed = installedSources.Contains(source);
                          RadioButton control = controls[index];
                          control.Text = installed ? correctVersions[index] : wrongVersions[index];
                          control.Enabled = installed;
                          if (source == currentSource)
                          {
                            control.Checked = true;
                          }
                        }
                      });
    }

    private void InitializePictureImport()
    {
      _lblPictureImportPath.Text = _presenter.PictureImportPath;
    }

    /// <summary>
    /// Reserved space is stored as a percent and mapped back to a slider position by dividing by 5.
    /// For example, 20 percent gives position 4, and a value that is not a multiple of 5 is rounded
    /// down by integer division. The end labels show 0 and the retail capacity, in MB below the
    /// same threshold GetStorageUnits uses and in GB otherwise.
    /// </summary>
    private void InitializeReservedSpace(IGallaViaDriveInfo drive)
    {
      InvokeHandler(delegate
                      {
                        var driveCapacity = int.Parse(Parser.RetailSize(drive.Capacity));
                        var driveUnit = (drive.Capacity < (Parser.MegaByteDriveMax + Parser.Margin)) ? Language.MB : Language.GB;

                        _lblMinReservedSpace.Text = 0 + driveUnit;
                        _lblMaxReservedSpace.Text = driveCapacity + driveUnit;
                        _trkReservedSpace.Value = (int) _presenter.ReservedSpace/(_trkReservedSpace.Maximum/4);
                      });
    }

    /// <summary>
    /// The threshold keeps small drives in MB, so that a 256 MB drive is not shown as a fraction of
    /// a GB.
    /// </summary>
    private string GetStorageUnits(long byteValue)
    {
      if (byteValue >= Parser.MegaByteDriveMax + Parser.Margin)
      {
        return Language.GB;
      }

      return Language.MB;
    }

    /// <summary>
    /// Portions of at least 1 are printed as-is with the drive's unit. Portions between 0 and 1 are
    /// multiplied by 1024 and printed as whole MB, so 0.4 becomes 409 MB. Zero or negative values
    /// print as 0 with 0 percent, whatever percent was passed.
    /// </summary>
    private string GetStorageString(double retailValuePortion, int percentValue, string driveCapacityUnits)
    {
      string storageString;
      if (retailValuePortion >= 1)
      {
        storageString = string.Format("{0} {1} ({2}%)", retailValuePortion, driveCapacityUnits, percentValue);
      }
      else if (retailValuePortion > 0)
      {
        storageString = string.Format("{0} {1} ({2}%)", (int) (retailValuePortion*1024.0), Language.MB, percentValue);
      }
      else
      {
        storageString = string.Format("0 {0} (0%)", driveCapacityUnits);
      }
      return storageString;
    }

    /// <summary>
    /// Every control is copied into the presenter before ApplyChanges, and the slider position
    /// becomes a percent as in RefreshReservedSpaceValues. If neither music radio button is
    /// checked, the current source is left unchanged. _changesApplied must be set before Close, or
    /// OnClosed would cancel the changes just applied.
    /// </summary>
    private void OnApply(object sender, EventArgs e)
    {
      _presenter.DeviceName = _txtDeviceName.Text;

      int selectedIndex;
      if ((selectedIndex = _cboDrives.SelectedIndex) != -1)
      {
        _presenter.CurrentDrive = (_cboDrives.Items[selectedIndex] as MediaSync.Models.DriveInfo).Drive;
      }

      long reservedValue = _trkReservedSpace.Value*(_trkReservedSpace.Maximum/4);

      // Only set this for allowed values
      if (reservedValue > 0 || reservedValue <= 100)
      {
        _presenter.ReservedSpace = reservedValue;
      }

      if ((selectedIndex = _cboLanguages.SelectedIndex) != -1)
      {
        _presenter.CurrentLocale = (_cboLanguages.Items[selectedIndex] as LocaleInfo).Culture;
      }

      _presenter.UpdateAutomatically = _chkAutoUpdate.Checked;

      if (_optITunes.Checked)
      {
        _presenter.CurrentMusicSource = MediaSource.ITunes;
      }
      else if (_optWMP.Checked)
      {
        _presenter.CurrentMusicSource = MediaSource.WindowsMediaPlayer;
      }

      _presenter.PreservePictureQuality = !_chkScaleImages.Checked;

      _presenter.ApplyChanges();
      RefreshOptions();

      _changesApplied = true;
      Close();
    }

    private void OnDeleteMusic(object sender, EventArgs e)
    {
      DeleteMedia(MediaSource.Music, Language.OptionDeletePromptMusic);
    }

    private void OnDeletePictures(object sender, EventArgs e)
    {
      DeleteMedia(MediaSource.Pictures, Language.OptionDeletePromptPictures);
    }

    /// <summary>
    /// The browser opens at the path currently shown. The presenter is called only on OK with a
    /// different folder, and the label is updated only when the presenter pushes the new path back
    /// through ImportPath.
    /// </summary>
    private void OnBrowseFolderClicked(object sender, EventArgs e)
    {
      using (var dialog = new FolderBrowserDialog())
      {
        dialog.SelectedPath = _lblPictureImportPath.Text;

        DialogResult result = dialog.ShowDialog(this);
        if (result == DialogResult.OK && _lblPictureImportPath.Text != dialog.SelectedPath)
        {
          _presenter.SetPictureImportPath(dialog.SelectedPath, false);
        }
      }
    }

    /// <summary>
    /// Deletion needs an OK on the warning prompt shown through the main view, and it targets the
    /// drive selected in this dialog, not the presenter's saved current drive. With no drive
    /// selected, nothing happens.
    /// </summary>
    private void DeleteMedia(MediaSource source, string deleteMessage)
    {
      if (ApplicationPresenters.MainPresenter.View.ShowMessage(deleteMessage, MessageBoxButtons.OKCancel,
                                                               MessageBoxIcon.Warning) == DialogResult.OK)
      {
        int selectedIndex;
        if ((selectedIndex = _cboDrives.SelectedIndex) != -1)
        {
          StartDeleteProgress((_cboDrives.Items[selectedIndex] as MediaSync.Models.DriveInfo).Drive, source);
        }
      }
    }

    /// <summary>
    /// The presenter must receive the drive and media type before the progress pane opens modally
    /// over this dialog. ShowDialog blocks until the pane closes.
    /// </summary>
    private void StartDeleteProgress(IGallaViaDriveInfo drive, MediaSource source)
    {
      _presenter.SetMediaDeleteProperties(drive, source);
      _deleteProgressPane.ShowDialog(this);
    }

    #endregion

    #region Designer

    /// <summary>
    /// Builds the control tree for both tabs. The slider's Maximum of 20 is what the code relies on
    /// for five-percent steps (Maximum/4 is 5), and changing it changes every percent computed from
    /// it. The text set here is replaced by InitializeStrings, and the import-path and space-value
    /// labels are overwritten at run time.
    /// </summary>
    private void InitializeComponent()
    {
      _tblOuter = new TableLayoutPanel();
      _tblButtons = new TableLayoutPanel();
      _btnOK = new Button();
      _btnCancel = new Button();
      _tabSettings = new TabControl();
      _tabGeneral = new TabPage();
      _tblMediaSyncOuter = new TableLayoutPanel();
      _tblMediaSyncInner = new TableLayoutPanel();
      _tblLanguage = new TableLayoutPanel();
      _lblLanguage = new Label();
      _cboLanguages = new ComboBox();
      _tblMusic = new TableLayoutPanel();
      _tblMusicHeading = new TableLayoutPanel();
      _lblMusicHeading = new Label();
      _tblSeparator = new TableLayoutPanel();
      _picSeparator = new PictureBox();
      _tblMusicSourceOuter = new TableLayoutPanel();
      _picMusicIcon = new PictureBox();
      _lblPreferredMusicLibrary = new Label();
      _tblMusicSourceOptions = new TableLayoutPanel();
      _optITunes = new RadioButton();
      _optWMP = new RadioButton();
      _tblPicture = new TableLayoutPanel();
      _tblPicturesHeading = new TableLayoutPanel();
      _lblPicturesHeading = new Label();
      _tblSeparator1 = new TableLayoutPanel();
      _picSeparator1 = new PictureBox();
      _tblPictureOptionsOuter = new TableLayoutPanel();
      _picPictureIcon = new PictureBox();
      _tblPicturesOptionsInner = new TableLayoutPanel();
      _lblPictureImportMessage = new Label();
      _tblImportPath = new TableLayoutPanel();
      _lblPictureImportPath = new Label();
      _btnBrowse = new Button();
      _chkScaleImages = new CheckBox();
      _chkAutoUpdate = new CheckBox();
      _tabDevice = new TabPage();
      _tblBlackBerryOuter = new TableLayoutPanel();
      _tblBlackBerryInner = new TableLayoutPanel();
      _tblClearMediaOuter = new TableLayoutPanel();
      _tblDeleteMedia = new TableLayoutPanel();
      _btnDeleteMusic = new Button();
      _btnDeletePictures = new Button();
      _tblClearMemoryHeading = new TableLayoutPanel();
      _tblSeparator3 = new TableLayoutPanel();
      _picSeparator3 = new PictureBox();
      _lblClearMemoryHeading = new Label();
      _lblClearMemoryDescription = new Label();
      _tblDeviceDriveOptions = new TableLayoutPanel();
      _lblDeviceName = new Label();
      _lblDriveChooser = new Label();
      _cboDrives = new ComboBox();
      _txtDeviceName = new TextBox();
      _tblReservedSpaceOuter = new TableLayoutPanel();
      _tblReservedSpaceHeading = new TableLayoutPanel();
      _tblSeparator2 = new TableLayoutPanel();
      _picSeparator2 = new PictureBox();
      _lblReservedMemoryHeading = new Label();
      _lblReservedSpaceDescription = new Label();
      _tblReservedSpaceSlider = new TableLayoutPanel();
      _lblMinReservedSpace = new Label();
      _lblMaxReservedSpace = new Label();
      _trkReservedSpace = new TrackBar();
      _tblReservedSpaceValues = new TableLayoutPanel();
      _lblReservedSpaceLegend = new Label();
      _lblReservedSpaceValue = new Label();
      _lblAvailableSpaceLegend = new Label();
      _lblAvailableSpaceValue = new Label();
      _tblOuter.SuspendLayout();
      _tblButtons.SuspendLayout();
      _tabSettings.SuspendLayout();
      _tabGeneral.SuspendLayout();
      _tblMediaSyncOuter.SuspendLayout();
      _tblMediaSyncInner.SuspendLayout();
      _tblLanguage.SuspendLayout();
      _tblMusic.SuspendLayout();
      _tblMusicHeading.SuspendLayout();
      _tblSeparator.SuspendLayout();
      ((ISupportInitialize) _picSeparator).BeginInit();
      _tblMusicSourceOuter.SuspendLayout();
      ((ISupportInitialize) _picMusicIcon).BeginInit();
      _tblMusicSourceOptions.SuspendLayout();
      _tblPicture.SuspendLayout();
      _tblPicturesHeading.SuspendLayout();
      _tblSeparator1.SuspendLayout();
      ((ISupportInitialize) _picSeparator1).BeginInit();
      _tblPictureOptionsOuter.SuspendLayout();
      ((ISupportInitialize) _picPictureIcon).BeginInit();
      _tblPicturesOptionsInner.SuspendLayout();
      _tblImportPath.SuspendLayout();
      _tabDevice.SuspendLayout();
      _tblBlackBerryOuter.SuspendLayout();
      _tblBlackBerryInner.SuspendLayout();
      _tblClearMediaOuter.SuspendLayout();
      _tblDeleteMedia.SuspendLayout();
      _tblClearMemoryHeading.SuspendLayout();
      _tblSeparator3.SuspendLayout();
      ((ISupportInitialize) _picSeparator3).BeginInit();
      _tblDeviceDriveOptions.SuspendLayout();
      _tblReservedSpaceOuter.SuspendLayout();
      _tblReservedSpaceHeading.SuspendLayout();
      _tblSeparator2.SuspendLayout();
      ((ISupportInitialize) _picSeparator2).BeginInit();
      _tblReservedSpaceSlider.SuspendLayout();
      ((ISupportInitialize) _trkReservedSpace).BeginInit();
      _tblReservedSpaceValues.SuspendLayout();
      SuspendLayout();
      // 
      // _tblOuter
      // 
      _tblOuter.AutoSize = true;
      _tblOuter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblOuter.ColumnCount = 1;
      _tblOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblOuter.Controls.Add(_tblButtons, 0, 1);
      _tblOuter.Controls.Add(_tabSettings, 0, 0);
      _tblOuter.Dock = DockStyle.Fill;
      _tblOuter.Location = new Point(0, 0);
      _tblOuter.Margin = new Padding(0);
      _tblOuter.Name = "_tblOuter";
      _tblOuter.Padding = new Padding(15, 9, 15, 9);
      _tblOuter.RowCount = 2;
      _tblOuter.RowStyles.Add(new RowStyle());
      _tblOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _tblOuter.RowStyles.Add(new RowStyle());
      _tblOuter.Size = new Size(868, 686);
      _tblOuter.TabIndex = 0;
      // 
      // _tblButtons
      // 
      _tblButtons.AutoSize = true;
      _tblButtons.ColumnCount = 3;
      _tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblButtons.ColumnStyles.Add(new ColumnStyle());
      _tblButtons.ColumnStyles.Add(new ColumnStyle());
      _tblButtons.Controls.Add(_btnOK, 1, 0);
      _tblButtons.Controls.Add(_btnCancel, 2, 0);
      _tblButtons.Dock = DockStyle.Fill;
      _tblButtons.Location = new Point(15, 595);
      _tblButtons.Margin = new Padding(0, 14, 0, 14);
      _tblButtons.Name = "_tblButtons";
      _tblButtons.RowCount = 1;
      _tblButtons.RowStyles.Add(new RowStyle());
      _tblButtons.Size = new Size(838, 68);
      _tblButtons.TabIndex = 0;
      // 
      // _btnOK
      // 
      _btnOK.AutoSize = true;
      _btnOK.Location = new Point(541, 2);
      _btnOK.Margin = new Padding(3, 2, 5, 2);
      _btnOK.Name = "_btnOK";
      _btnOK.Size = new Size(143, 34);
      _btnOK.TabIndex = 0;
      _btnOK.Text = "&OK";
      _btnOK.UseVisualStyleBackColor = true;
      // 
      // _btnCancel
      // 
      _btnCancel.AutoSize = true;
      _btnCancel.DialogResult = DialogResult.Cancel;
      _btnCancel.Location = new Point(692, 2);
      _btnCancel.Margin = new Padding(3, 2, 3, 2);
      _btnCancel.Name = "_btnCancel";
      _btnCancel.Size = new Size(143, 34);
      _btnCancel.TabIndex = 0;
      _btnCancel.Text = "&Cancel";
      _btnCancel.UseVisualStyleBackColor = true;
      // 
      // _tabSettings
      // 
      _tabSettings.Controls.Add(_tabGeneral);
      _tabSettings.Controls.Add(_tabDevice);
      _tabSettings.Dock = DockStyle.Fill;
      _tabSettings.Location = new Point(18, 27);
      _tabSettings.Margin = new Padding(3, 18, 3, 2);
      _tabSettings.Name = "_tabSettings";
      _tabSettings.SelectedIndex = 0;
      _tabSettings.Size = new Size(832, 552);
      _tabSettings.TabIndex = 2;
      // 
      // _tabGeneral
      // 
      _tabGeneral.Controls.Add(_tblMediaSyncOuter);
      _tabGeneral.Location = new Point(4, 25);
      _tabGeneral.Margin = new Padding(3, 2, 3, 2);
      _tabGeneral.Name = "_tabGeneral";
      _tabGeneral.Padding = new Padding(3, 2, 3, 2);
      _tabGeneral.Size = new Size(824, 523);
      _tabGeneral.TabIndex = 0;
      _tabGeneral.Text = "Media Sync";
      _tabGeneral.UseVisualStyleBackColor = true;
      // 
      // _tblMediaSyncOuter
      // 
      _tblMediaSyncOuter.AutoSize = true;
      _tblMediaSyncOuter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblMediaSyncOuter.ColumnCount = 1;
      _tblMediaSyncOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      _tblMediaSyncOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      _tblMediaSyncOuter.Controls.Add(_tblMediaSyncInner, 0, 0);
      _tblMediaSyncOuter.Dock = DockStyle.Fill;
      _tblMediaSyncOuter.Location = new Point(3, 2);
      _tblMediaSyncOuter.Margin = new Padding(0);
      _tblMediaSyncOuter.Name = "_tblMediaSyncOuter";
      _tblMediaSyncOuter.RowCount = 1;
      _tblMediaSyncOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblMediaSyncOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblMediaSyncOuter.Size = new Size(818, 519);
      _tblMediaSyncOuter.TabIndex = 0;
      // 
      // _tblMediaSyncInner
      // 
      _tblMediaSyncInner.AutoSize = true;
      _tblMediaSyncInner.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblMediaSyncInner.ColumnCount = 1;
      _tblMediaSyncInner.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblMediaSyncInner.Controls.Add(_tblLanguage, 0, 0);
      _tblMediaSyncInner.Controls.Add(_tblMusic, 0, 2);
      _tblMediaSyncInner.Controls.Add(_tblPicture, 0, 3);
      _tblMediaSyncInner.Controls.Add(_chkAutoUpdate, 0, 1);
      _tblMediaSyncInner.Dock = DockStyle.Fill;
      _tblMediaSyncInner.Location = new Point(19, 30);
      _tblMediaSyncInner.Margin = new Padding(19, 30, 19, 14);
      _tblMediaSyncInner.Name = "_tblMediaSyncInner";
      _tblMediaSyncInner.RowCount = 4;
      _tblMediaSyncInner.RowStyles.Add(new RowStyle());
      _tblMediaSyncInner.RowStyles.Add(new RowStyle());
      _tblMediaSyncInner.RowStyles.Add(new RowStyle());
      _tblMediaSyncInner.RowStyles.Add(new RowStyle());
      _tblMediaSyncInner.RowStyles.Add(new RowStyle());
      _tblMediaSyncInner.Size = new Size(780, 475);
      _tblMediaSyncInner.TabIndex = 0;
      // 
      // _tblLanguage
      // 
      _tblLanguage.AutoSize = true;
      _tblLanguage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblLanguage.ColumnCount = 2;
      _tblLanguage.ColumnStyles.Add(new ColumnStyle());
      _tblLanguage.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblLanguage.Controls.Add(_lblLanguage, 0, 0);
      _tblLanguage.Controls.Add(_cboLanguages, 1, 0);
      _tblLanguage.Dock = DockStyle.Fill;
      _tblLanguage.Location = new Point(0, 0);
      _tblLanguage.Margin = new Padding(0, 0, 0, 14);
      _tblLanguage.Name = "_tblLanguage";
      _tblLanguage.RowCount = 1;
      _tblLanguage.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _tblLanguage.Size = new Size(780, 28);
      _tblLanguage.TabIndex = 0;
      // 
      // _lblLanguage
      // 
      _lblLanguage.Anchor = AnchorStyles.Left;
      _lblLanguage.AutoSize = true;
      _lblLanguage.Location = new Point(0, 5);
      _lblLanguage.Margin = new Padding(0, 0, 4, 0);
      _lblLanguage.Name = "_lblLanguage";
      _lblLanguage.Size = new Size(76, 18);
      _lblLanguage.TabIndex = 0;
      _lblLanguage.Text = "Language:";
      // 
      // _cboLanguages
      // 
      _cboLanguages.DropDownStyle = ComboBoxStyle.DropDownList;
      _cboLanguages.FormattingEnabled = true;
      _cboLanguages.Location = new Point(83, 2);
      _cboLanguages.Margin = new Padding(3, 2, 3, 2);
      _cboLanguages.Name = "_cboLanguages";
      _cboLanguages.Size = new Size(399, 24);
      _cboLanguages.Sorted = true;
      _cboLanguages.TabIndex = 1;
      // 
      // _tblMusic
      // 
      _tblMusic.AutoSize = true;
      _tblMusic.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblMusic.ColumnCount = 1;
      _tblMusic.ColumnStyles.Add(new ColumnStyle());
      _tblMusic.Controls.Add(_tblMusicHeading, 0, 0);
      _tblMusic.Controls.Add(_tblMusicSourceOuter, 0, 1);
      _tblMusic.Dock = DockStyle.Fill;
      _tblMusic.Location = new Point(0, 86);
      _tblMusic.Margin = new Padding(0, 0, 0, 22);
      _tblMusic.Name = "_tblMusic";
      _tblMusic.RowCount = 2;
      _tblMusic.RowStyles.Add(new RowStyle());
      _tblMusic.RowStyles.Add(new RowStyle());
      _tblMusic.Size = new Size(780, 93);
      _tblMusic.TabIndex = 1;
      // 
      // _tblMusicHeading
      // 
      _tblMusicHeading.AutoSize = true;
      _tblMusicHeading.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblMusicHeading.ColumnCount = 2;
      _tblMusicHeading.ColumnStyles.Add(new ColumnStyle());
      _tblMusicHeading.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblMusicHeading.Controls.Add(_lblMusicHeading, 0, 0);
      _tblMusicHeading.Controls.Add(_tblSeparator, 1, 0);
      _tblMusicHeading.Dock = DockStyle.Fill;
      _tblMusicHeading.Location = new Point(0, 0);
      _tblMusicHeading.Margin = new Padding(0, 0, 0, 22);
      _tblMusicHeading.Name = "_tblMusicHeading";
      _tblMusicHeading.RowCount = 1;
      _tblMusicHeading.RowStyles.Add(new RowStyle());
      _tblMusicHeading.Size = new Size(785, 18);
      _tblMusicHeading.TabIndex = 0;
      // 
      // _lblMusicHeading
      // 
      _lblMusicHeading.Anchor = AnchorStyles.Left;
      _lblMusicHeading.AutoSize = true;
      _lblMusicHeading.Location = new Point(0, 0);
      _lblMusicHeading.Margin = new Padding(0, 0, 4, 0);
      _lblMusicHeading.Name = "_lblMusicHeading";
      _lblMusicHeading.Size = new Size(44, 18);
      _lblMusicHeading.TabIndex = 0;
      _lblMusicHeading.Text = "Music";
      // 
      // _tblSeparator
      // 
      _tblSeparator.AutoSize = true;
      _tblSeparator.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblSeparator.ColumnCount = 1;
      _tblSeparator.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblSeparator.Controls.Add(_picSeparator, 0, 1);
      _tblSeparator.Dock = DockStyle.Fill;
      _tblSeparator.Location = new Point(48, 0);
      _tblSeparator.Margin = new Padding(0);
      _tblSeparator.Name = "_tblSeparator";
      _tblSeparator.RowCount = 3;
      _tblSeparator.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblSeparator.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
      _tblSeparator.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblSeparator.Size = new Size(737, 18);
      _tblSeparator.TabIndex = 1;
      // 
      // _picSeparator
      // 
      _picSeparator.Dock = DockStyle.Fill;
      _picSeparator.Image = Properties.Resources.horizontalgrayline;
      _picSeparator.Location = new Point(0, 8);
      _picSeparator.Margin = new Padding(0);
      _picSeparator.Name = "_picSeparator";
      _picSeparator.Size = new Size(737, 1);
      _picSeparator.SizeMode = PictureBoxSizeMode.StretchImage;
      _picSeparator.TabIndex = 0;
      _picSeparator.TabStop = false;
      // 
      // _tblMusicSourceOuter
      // 
      _tblMusicSourceOuter.AutoSize = true;
      _tblMusicSourceOuter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblMusicSourceOuter.ColumnCount = 3;
      _tblMusicSourceOuter.ColumnStyles.Add(new ColumnStyle());
      _tblMusicSourceOuter.ColumnStyles.Add(new ColumnStyle());
      _tblMusicSourceOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblMusicSourceOuter.Controls.Add(_picMusicIcon, 0, 0);
      _tblMusicSourceOuter.Controls.Add(_lblPreferredMusicLibrary, 1, 0);
      _tblMusicSourceOuter.Controls.Add(_tblMusicSourceOptions, 2, 0);
      _tblMusicSourceOuter.Dock = DockStyle.Fill;
      _tblMusicSourceOuter.Location = new Point(0, 40);
      _tblMusicSourceOuter.Margin = new Padding(0);
      _tblMusicSourceOuter.Name = "_tblMusicSourceOuter";
      _tblMusicSourceOuter.RowCount = 1;
      _tblMusicSourceOuter.RowStyles.Add(new RowStyle());
      _tblMusicSourceOuter.Size = new Size(785, 53);
      _tblMusicSourceOuter.TabIndex = 1;
      // 
      // _picMusicIcon
      // 
      _picMusicIcon.Image = Properties.Resources.MediaSync_music_32x32;
      _picMusicIcon.Location = new Point(0, 2);
      _picMusicIcon.Margin = new Padding(0, 2, 11, 2);
      _picMusicIcon.Name = "_picMusicIcon";
      _picMusicIcon.Size = new Size(32, 32);
      _picMusicIcon.SizeMode = PictureBoxSizeMode.AutoSize;
      _picMusicIcon.TabIndex = 0;
      _picMusicIcon.TabStop = false;
      // 
      // _lblPreferredMusicLibrary
      // 
      _lblPreferredMusicLibrary.AutoSize = true;
      _lblPreferredMusicLibrary.Location = new Point(43, 0);
      _lblPreferredMusicLibrary.Margin = new Padding(0, 0, 4, 0);
      _lblPreferredMusicLibrary.Name = "_lblPreferredMusicLibrary";
      _lblPreferredMusicLibrary.Size = new Size(158, 18);
      _lblPreferredMusicLibrary.TabIndex = 1;
      _lblPreferredMusicLibrary.Text = "Preferred music library:";
      // 
      // _tblMusicSourceOptions
      // 
      _tblMusicSourceOptions.AutoSize = true;
      _tblMusicSourceOptions.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblMusicSourceOptions.ColumnCount = 1;
      _tblMusicSourceOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblMusicSourceOptions.Controls.Add(_optITunes, 0, 0);
      _tblMusicSourceOptions.Controls.Add(_optWMP, 0, 1);
      _tblMusicSourceOptions.Dock = DockStyle.Fill;
      _tblMusicSourceOptions.Location = new Point(205, 0);
      _tblMusicSourceOptions.Margin = new Padding(0);
      _tblMusicSourceOptions.Name = "_tblMusicSourceOptions";
      _tblMusicSourceOptions.RowCount = 2;
      _tblMusicSourceOptions.RowStyles.Add(new RowStyle());
      _tblMusicSourceOptions.RowStyles.Add(new RowStyle());
      _tblMusicSourceOptions.Size = new Size(580, 53);
      _tblMusicSourceOptions.TabIndex = 2;
      // 
      // _optITunes
      // 
      _optITunes.AutoSize = true;
      _optITunes.Location = new Point(0, 0);
      _optITunes.Margin = new Padding(0, 0, 0, 9);
      _optITunes.Name = "_optITunes";
      _optITunes.Size = new Size(69, 22);
      _optITunes.TabIndex = 0;
      _optITunes.TabStop = true;
      _optITunes.Text = "iTunes";
      _optITunes.UseVisualStyleBackColor = true;
      // 
      // _optWMP
      // 
      _optWMP.AutoSize = true;
      _optWMP.Location = new Point(0, 31);
      _optWMP.Margin = new Padding(0);
      _optWMP.Name = "_optWMP";
      _optWMP.Size = new Size(170, 22);
      _optWMP.TabIndex = 0;
      _optWMP.TabStop = true;
      _optWMP.Text = "Windows Media Player";
      _optWMP.UseVisualStyleBackColor = true;
      // 
      // _tblPicture
      // 
      _tblPicture.ColumnCount = 1;
      _tblPicture.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblPicture.Controls.Add(_tblPicturesHeading, 0, 0);
      _tblPicture.Controls.Add(_tblPictureOptionsOuter, 0, 1);
      _tblPicture.Dock = DockStyle.Fill;
      _tblPicture.Location = new Point(0, 201);
      _tblPicture.Margin = new Padding(0);
      _tblPicture.Name = "_tblPicture";
      _tblPicture.RowCount = 2;
      _tblPicture.RowStyles.Add(new RowStyle());
      _tblPicture.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _tblPicture.Size = new Size(780, 274);
      _tblPicture.TabIndex = 2;
      // 
      // _tblPicturesHeading
      // 
      _tblPicturesHeading.AutoSize = true;
      _tblPicturesHeading.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblPicturesHeading.ColumnCount = 2;
      _tblPicturesHeading.ColumnStyles.Add(new ColumnStyle());
      _tblPicturesHeading.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblPicturesHeading.Controls.Add(_lblPicturesHeading, 0, 0);
      _tblPicturesHeading.Controls.Add(_tblSeparator1, 1, 0);
      _tblPicturesHeading.Dock = DockStyle.Fill;
      _tblPicturesHeading.Location = new Point(0, 0);
      _tblPicturesHeading.Margin = new Padding(0, 0, 0, 22);
      _tblPicturesHeading.Name = "_tblPicturesHeading";
      _tblPicturesHeading.RowCount = 1;
      _tblPicturesHeading.RowStyles.Add(new RowStyle());
      _tblPicturesHeading.Size = new Size(780, 18);
      _tblPicturesHeading.TabIndex = 1;
      // 
      // _lblPicturesHeading
      // 
      _lblPicturesHeading.Anchor = AnchorStyles.Left;
      _lblPicturesHeading.AutoSize = true;
      _lblPicturesHeading.Location = new Point(0, 0);
      _lblPicturesHeading.Margin = new Padding(0, 0, 4, 0);
      _lblPicturesHeading.Name = "_lblPicturesHeading";
      _lblPicturesHeading.Size = new Size(58, 18);
      _lblPicturesHeading.TabIndex = 0;
      _lblPicturesHeading.Text = "Pictures";
      // 
      // _tblSeparator1
      // 
      _tblSeparator1.AutoSize = true;
      _tblSeparator1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblSeparator1.ColumnCount = 1;
      _tblSeparator1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblSeparator1.Controls.Add(_picSeparator1, 0, 1);
      _tblSeparator1.Dock = DockStyle.Fill;
      _tblSeparator1.Location = new Point(62, 0);
      _tblSeparator1.Margin = new Padding(0);
      _tblSeparator1.Name = "_tblSeparator1";
      _tblSeparator1.RowCount = 3;
      _tblSeparator1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblSeparator1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
      _tblSeparator1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblSeparator1.Size = new Size(718, 18);
      _tblSeparator1.TabIndex = 1;
      // 
      // _picSeparator1
      // 
      _picSeparator1.Dock = DockStyle.Fill;
      _picSeparator1.Image = Properties.Resources.horizontalgrayline;
      _picSeparator1.Location = new Point(0, 8);
      _picSeparator1.Margin = new Padding(0);
      _picSeparator1.Name = "_picSeparator1";
      _picSeparator1.Size = new Size(718, 1);
      _picSeparator1.SizeMode = PictureBoxSizeMode.StretchImage;
      _picSeparator1.TabIndex = 0;
      _picSeparator1.TabStop = false;
      // 
      // _tblPictureOptionsOuter
      // 
      _tblPictureOptionsOuter.ColumnCount = 2;
      _tblPictureOptionsOuter.ColumnStyles.Add(new ColumnStyle());
      _tblPictureOptionsOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblPictureOptionsOuter.Controls.Add(_picPictureIcon, 0, 0);
      _tblPictureOptionsOuter.Controls.Add(_tblPicturesOptionsInner, 1, 0);
      _tblPictureOptionsOuter.Dock = DockStyle.Fill;
      _tblPictureOptionsOuter.Location = new Point(0, 40);
      _tblPictureOptionsOuter.Margin = new Padding(0);
      _tblPictureOptionsOuter.Name = "_tblPictureOptionsOuter";
      _tblPictureOptionsOuter.RowCount = 1;
      _tblPictureOptionsOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _tblPictureOptionsOuter.Size = new Size(780, 234);
      _tblPictureOptionsOuter.TabIndex = 2;
      // 
      // _picPictureIcon
      // 
      _picPictureIcon.Image = Properties.Resources.MediaSync_pictures_32x32;
      _picPictureIcon.Location = new Point(3, 2);
      _picPictureIcon.Margin = new Padding(3, 2, 4, 2);
      _picPictureIcon.Name = "_picPictureIcon";
      _picPictureIcon.Size = new Size(32, 32);
      _picPictureIcon.SizeMode = PictureBoxSizeMode.AutoSize;
      _picPictureIcon.TabIndex = 0;
      _picPictureIcon.TabStop = false;
      // 
      // _tblPicturesOptionsInner
      // 
      _tblPicturesOptionsInner.ColumnCount = 1;
      _tblPicturesOptionsInner.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblPicturesOptionsInner.Controls.Add(_lblPictureImportMessage, 0, 0);
      _tblPicturesOptionsInner.Controls.Add(_tblImportPath, 0, 1);
      _tblPicturesOptionsInner.Controls.Add(_chkScaleImages, 0, 2);
      _tblPicturesOptionsInner.Dock = DockStyle.Fill;
      _tblPicturesOptionsInner.Location = new Point(39, 0);
      _tblPicturesOptionsInner.Margin = new Padding(0);
      _tblPicturesOptionsInner.Name = "_tblPicturesOptionsInner";
      _tblPicturesOptionsInner.RowCount = 4;
      _tblPicturesOptionsInner.RowStyles.Add(new RowStyle());
      _tblPicturesOptionsInner.RowStyles.Add(new RowStyle());
      _tblPicturesOptionsInner.RowStyles.Add(new RowStyle());
      _tblPicturesOptionsInner.RowStyles.Add(new RowStyle());
      _tblPicturesOptionsInner.Size = new Size(741, 234);
      _tblPicturesOptionsInner.TabIndex = 1;
      // 
      // _lblPictureImportMessage
      // 
      _lblPictureImportMessage.AutoSize = true;
      _lblPictureImportMessage.Location = new Point(0, 0);
      _lblPictureImportMessage.Margin = new Padding(0, 0, 3, 4);
      _lblPictureImportMessage.Name = "_lblPictureImportMessage";
      _lblPictureImportMessage.Size = new Size(323, 18);
      _lblPictureImportMessage.TabIndex = 0;
      _lblPictureImportMessage.Text = "Save pictures imported from your BlackBerry to:";
      // 
      // _tblImportPath
      // 
      _tblImportPath.AutoSize = true;
      _tblImportPath.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblImportPath.ColumnCount = 2;
      _tblImportPath.ColumnStyles.Add(new ColumnStyle());
      _tblImportPath.ColumnStyles.Add(new ColumnStyle());
      _tblImportPath.Controls.Add(_lblPictureImportPath, 0, 0);
      _tblImportPath.Controls.Add(_btnBrowse, 1, 0);
      _tblImportPath.Dock = DockStyle.Fill;
      _tblImportPath.Location = new Point(0, 27);
      _tblImportPath.Margin = new Padding(0, 5, 5, 14);
      _tblImportPath.Name = "_tblImportPath";
      _tblImportPath.RowCount = 1;
      _tblImportPath.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _tblImportPath.Size = new Size(736, 32);
      _tblImportPath.TabIndex = 1;
      // 
      // _lblPictureImportPath
      // 
      _lblPictureImportPath.Text = "C:\\TestPath";
      _lblPictureImportPath.Anchor = AnchorStyles.Left;
      _lblPictureImportPath.AutoEllipsis = true;
      _lblPictureImportPath.AutoSize = true;
      _lblPictureImportPath.Location = new Point(0, 7);
      _lblPictureImportPath.Margin = new Padding(0);
      _lblPictureImportPath.MaximumSize = new Size(600, 18);
      _lblPictureImportPath.Name = "_lblPictureImportPath";
      _lblPictureImportPath.Size = new Size(0, 18);
      _lblPictureImportPath.TabIndex = 0;
      // 
      // _btnBrowse
      // 
      _btnBrowse.Anchor = AnchorStyles.Left;
      _btnBrowse.AutoSize = true;
      _btnBrowse.Location = new Point(3, 2);
      _btnBrowse.Margin = new Padding(3, 2, 3, 2);
      _btnBrowse.Name = "_btnBrowse";
      _btnBrowse.Size = new Size(75, 28);
      _btnBrowse.TabIndex = 1;
      _btnBrowse.Text = "&Browse";
      _btnBrowse.UseVisualStyleBackColor = true;
      // 
      // _chkScaleImages
      // 
      _chkScaleImages.AutoSize = true;
      _chkScaleImages.CheckAlign = ContentAlignment.TopLeft;
      _chkScaleImages.Location = new Point(0, 75);
      _chkScaleImages.Margin = new Padding(0, 2, 3, 2);
      _chkScaleImages.Name = "_chkScaleImages";
      _chkScaleImages.Size = new Size(332, 40);
      _chkScaleImages.TabIndex = 2;
      _chkScaleImages.Text = "Shrink pictures when syncing to BlackBerry.\r\nThis saves memory and optimizes the pictures";
      _chkScaleImages.UseVisualStyleBackColor = true;
      // 
      // _chkAutoUpdate
      // 
      _chkAutoUpdate.AutoSize = true;
      _chkAutoUpdate.Location = new Point(0, 42);
      _chkAutoUpdate.Margin = new Padding(0, 0, 0, 22);
      _chkAutoUpdate.Name = "_chkAutoUpdate";
      _chkAutoUpdate.Size = new Size(313, 22);
      _chkAutoUpdate.TabIndex = 3;
      _chkAutoUpdate.Text = "Automatically check for Media Sync updates";
      _chkAutoUpdate.UseVisualStyleBackColor = true;
      // 
      // _tabDevice
      // 
      _tabDevice.Controls.Add(_tblBlackBerryOuter);
      _tabDevice.Location = new Point(4, 25);
      _tabDevice.Margin = new Padding(3, 2, 3, 2);
      _tabDevice.Name = "_tabDevice";
      _tabDevice.Padding = new Padding(3, 2, 3, 2);
      _tabDevice.Size = new Size(824, 523);
      _tabDevice.TabIndex = 1;
      _tabDevice.Text = "BlackBerry";
      _tabDevice.UseVisualStyleBackColor = true;
      // 
      // _tblBlackBerryOuter
      // 
      _tblBlackBerryOuter.AutoSize = true;
      _tblBlackBerryOuter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblBlackBerryOuter.ColumnCount = 1;
      _tblBlackBerryOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      _tblBlackBerryOuter.Controls.Add(_tblBlackBerryInner, 0, 0);
      _tblBlackBerryOuter.Dock = DockStyle.Fill;
      _tblBlackBerryOuter.Location = new Point(3, 2);
      _tblBlackBerryOuter.Margin = new Padding(0);
      _tblBlackBerryOuter.Name = "_tblBlackBerryOuter";
      _tblBlackBerryOuter.RowCount = 1;
      _tblBlackBerryOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblBlackBerryOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 519F));
      _tblBlackBerryOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 519F));
      _tblBlackBerryOuter.Size = new Size(818, 519);
      _tblBlackBerryOuter.TabIndex = 0;
      // 
      // _tblBlackBerryInner
      // 
      _tblBlackBerryInner.AutoSize = true;
      _tblBlackBerryInner.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblBlackBerryInner.ColumnCount = 1;
      _tblBlackBerryInner.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblBlackBerryInner.Controls.Add(_tblClearMediaOuter, 0, 3);
      _tblBlackBerryInner.Controls.Add(_tblDeviceDriveOptions, 0, 0);
      _tblBlackBerryInner.Controls.Add(_tblReservedSpaceOuter, 0, 2);
      _tblBlackBerryInner.Dock = DockStyle.Fill;
      _tblBlackBerryInner.Location = new Point(19, 30);
      _tblBlackBerryInner.Margin = new Padding(19, 30, 19, 14);
      _tblBlackBerryInner.Name = "_tblBlackBerryInner";
      _tblBlackBerryInner.RowCount = 4;
      _tblBlackBerryInner.RowStyles.Add(new RowStyle());
      _tblBlackBerryInner.RowStyles.Add(new RowStyle());
      _tblBlackBerryInner.RowStyles.Add(new RowStyle());
      _tblBlackBerryInner.RowStyles.Add(new RowStyle());
      _tblBlackBerryInner.Size = new Size(780, 475);
      _tblBlackBerryInner.TabIndex = 0;
      // 
      // _tblClearMediaOuter
      // 
      _tblClearMediaOuter.AutoSize = true;
      _tblClearMediaOuter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblClearMediaOuter.ColumnCount = 1;
      _tblClearMediaOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblClearMediaOuter.Controls.Add(_tblDeleteMedia, 0, 3);
      _tblClearMediaOuter.Controls.Add(_tblClearMemoryHeading, 0, 0);
      _tblClearMediaOuter.Controls.Add(_lblClearMemoryDescription, 0, 1);
      _tblClearMediaOuter.Dock = DockStyle.Fill;
      _tblClearMediaOuter.Location = new Point(0, 291);
      _tblClearMediaOuter.Margin = new Padding(0, 16, 0, 0);
      _tblClearMediaOuter.Name = "_tblClearMediaOuter";
      _tblClearMediaOuter.RowCount = 4;
      _tblClearMediaOuter.RowStyles.Add(new RowStyle());
      _tblClearMediaOuter.RowStyles.Add(new RowStyle());
      _tblClearMediaOuter.RowStyles.Add(new RowStyle());
      _tblClearMediaOuter.RowStyles.Add(new RowStyle());
      _tblClearMediaOuter.Size = new Size(780, 184);
      _tblClearMediaOuter.TabIndex = 2;
      // 
      // _tblDeleteMedia
      // 
      _tblDeleteMedia.AutoSize = true;
      _tblDeleteMedia.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblDeleteMedia.ColumnCount = 3;
      _tblDeleteMedia.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblDeleteMedia.ColumnStyles.Add(new ColumnStyle());
      _tblDeleteMedia.ColumnStyles.Add(new ColumnStyle());
      _tblDeleteMedia.Controls.Add(_btnDeleteMusic, 1, 0);
      _tblDeleteMedia.Controls.Add(_btnDeletePictures, 2, 0);
      _tblDeleteMedia.Dock = DockStyle.Fill;
      _tblDeleteMedia.Location = new Point(0, 70);
      _tblDeleteMedia.Margin = new Padding(0, 9, 0, 0);
      _tblDeleteMedia.Name = "_tblDeleteMedia";
      _tblDeleteMedia.RowCount = 1;
      _tblDeleteMedia.RowStyles.Add(new RowStyle());
      _tblDeleteMedia.Size = new Size(780, 114);
      _tblDeleteMedia.TabIndex = 4;
      // 
      // _btnDeleteMusic
      // 
      _btnDeleteMusic.Anchor = AnchorStyles.Left;
      _btnDeleteMusic.AutoSize = true;
      _btnDeleteMusic.Location = new Point(474, 40);
      _btnDeleteMusic.Margin = new Padding(3, 2, 5, 2);
      _btnDeleteMusic.Name = "_btnDeleteMusic";
      _btnDeleteMusic.Size = new Size(143, 34);
      _btnDeleteMusic.TabIndex = 0;
      _btnDeleteMusic.Text = "Delete Music";
      _btnDeleteMusic.UseVisualStyleBackColor = true;
      // 
      // _btnDeletePictures
      // 
      _btnDeletePictures.Anchor = AnchorStyles.Left;
      _btnDeletePictures.AutoSize = true;
      _btnDeletePictures.Location = new Point(625, 40);
      _btnDeletePictures.Margin = new Padding(3, 2, 3, 2);
      _btnDeletePictures.Name = "_btnDeletePictures";
      _btnDeletePictures.Size = new Size(152, 34);
      _btnDeletePictures.TabIndex = 0;
      _btnDeletePictures.Text = "Delete Pictures";
      _btnDeletePictures.UseVisualStyleBackColor = true;
      // 
      // _tblClearMemoryHeading
      // 
      _tblClearMemoryHeading.AutoSize = true;
      _tblClearMemoryHeading.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblClearMemoryHeading.ColumnCount = 2;
      _tblClearMemoryHeading.ColumnStyles.Add(new ColumnStyle());
      _tblClearMemoryHeading.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblClearMemoryHeading.Controls.Add(_tblSeparator3, 1, 0);
      _tblClearMemoryHeading.Controls.Add(_lblClearMemoryHeading, 0, 0);
      _tblClearMemoryHeading.Dock = DockStyle.Fill;
      _tblClearMemoryHeading.Location = new Point(0, 0);
      _tblClearMemoryHeading.Margin = new Padding(0, 0, 0, 20);
      _tblClearMemoryHeading.Name = "_tblClearMemoryHeading";
      _tblClearMemoryHeading.RowCount = 1;
      _tblClearMemoryHeading.RowStyles.Add(new RowStyle());
      _tblClearMemoryHeading.Size = new Size(780, 18);
      _tblClearMemoryHeading.TabIndex = 0;
      // 
      // _tblSeparator3
      // 
      _tblSeparator3.AutoSize = true;
      _tblSeparator3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblSeparator3.ColumnCount = 1;
      _tblSeparator3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblSeparator3.Controls.Add(_picSeparator3, 0, 1);
      _tblSeparator3.Dock = DockStyle.Fill;
      _tblSeparator3.Location = new Point(106, 0);
      _tblSeparator3.Margin = new Padding(0);
      _tblSeparator3.Name = "_tblSeparator3";
      _tblSeparator3.RowCount = 3;
      _tblSeparator3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblSeparator3.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
      _tblSeparator3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblSeparator3.Size = new Size(674, 18);
      _tblSeparator3.TabIndex = 2;
      // 
      // _picSeparator3
      // 
      _picSeparator3.Dock = DockStyle.Fill;
      _picSeparator3.Image = Properties.Resources.horizontalgrayline;
      _picSeparator3.Location = new Point(0, 8);
      _picSeparator3.Margin = new Padding(0);
      _picSeparator3.Name = "_picSeparator3";
      _picSeparator3.Size = new Size(674, 1);
      _picSeparator3.SizeMode = PictureBoxSizeMode.StretchImage;
      _picSeparator3.TabIndex = 0;
      _picSeparator3.TabStop = false;
      // 
      // _lblClearMemoryHeading
      // 
      _lblClearMemoryHeading.Anchor = AnchorStyles.Left;
      _lblClearMemoryHeading.AutoSize = true;
      _lblClearMemoryHeading.Location = new Point(3, 0);
      _lblClearMemoryHeading.Margin = new Padding(3, 0, 4, 0);
      _lblClearMemoryHeading.Name = "_lblClearMemoryHeading";
      _lblClearMemoryHeading.Size = new Size(99, 18);
      _lblClearMemoryHeading.TabIndex = 0;
      _lblClearMemoryHeading.Text = "Clear Memory";
      // 
      // _lblClearMemoryDescription
      // 
      _lblClearMemoryDescription.AutoSize = true;
      _lblClearMemoryDescription.Location = new Point(3, 38);
      _lblClearMemoryDescription.Margin = new Padding(3, 0, 3, 5);
      _lblClearMemoryDescription.Name = "_lblClearMemoryDescription";
      _lblClearMemoryDescription.Size = new Size(638, 18);
      _lblClearMemoryDescription.TabIndex = 1;
      _lblClearMemoryDescription.Text = "To delete all managed media files to free up memory, click the media type you want to remove.";
      // 
      // _tblDeviceDriveOptions
      // 
      _tblDeviceDriveOptions.AutoSize = true;
      _tblDeviceDriveOptions.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblDeviceDriveOptions.ColumnCount = 2;
      _tblDeviceDriveOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblDeviceDriveOptions.ColumnStyles.Add(new ColumnStyle());
      _tblDeviceDriveOptions.Controls.Add(_lblDeviceName, 0, 0);
      _tblDeviceDriveOptions.Controls.Add(_lblDriveChooser, 0, 1);
      _tblDeviceDriveOptions.Controls.Add(_cboDrives, 1, 1);
      _tblDeviceDriveOptions.Controls.Add(_txtDeviceName, 1, 0);
      _tblDeviceDriveOptions.Dock = DockStyle.Fill;
      _tblDeviceDriveOptions.Location = new Point(0, 0);
      _tblDeviceDriveOptions.Margin = new Padding(0);
      _tblDeviceDriveOptions.Name = "_tblDeviceDriveOptions";
      _tblDeviceDriveOptions.RowCount = 2;
      _tblDeviceDriveOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblDeviceDriveOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblDeviceDriveOptions.Size = new Size(780, 66);
      _tblDeviceDriveOptions.TabIndex = 0;
      // 
      // _lblDeviceName
      // 
      _lblDeviceName.Anchor = AnchorStyles.Left;
      _lblDeviceName.AutoSize = true;
      _lblDeviceName.Location = new Point(0, 3);
      _lblDeviceName.Margin = new Padding(0, 0, 3, 9);
      _lblDeviceName.Name = "_lblDeviceName";
      _lblDeviceName.Size = new Size(134, 18);
      _lblDeviceName.TabIndex = 0;
      _lblDeviceName.Text = "Smartphone name:";
      // 
      // _lblDriveChooser
      // 
      _lblDriveChooser.AutoSize = true;
      _lblDriveChooser.Location = new Point(0, 33);
      _lblDriveChooser.Margin = new Padding(0);
      _lblDriveChooser.Name = "_lblDriveChooser";
      _lblDriveChooser.Size = new Size(112, 18);
      _lblDriveChooser.TabIndex = 0;
      _lblDriveChooser.Text = "Store media on:";
      // 
      // _cboDrives
      // 
      _cboDrives.DropDownStyle = ComboBoxStyle.DropDownList;
      _cboDrives.FormattingEnabled = true;
      _cboDrives.Location = new Point(405, 33);
      _cboDrives.Margin = new Padding(3, 0, 3, 2);
      _cboDrives.Name = "_cboDrives";
      _cboDrives.Size = new Size(372, 24);
      _cboDrives.TabIndex = 2;
      // 
      // _txtDeviceName
      // 
      _txtDeviceName.Location = new Point(405, 2);
      _txtDeviceName.Margin = new Padding(3, 2, 3, 9);
      _txtDeviceName.Name = "_txtDeviceName";
      _txtDeviceName.Size = new Size(372, 22);
      _txtDeviceName.TabIndex = 3;
      // 
      // _tblReservedSpaceOuter
      // 
      _tblReservedSpaceOuter.AutoSize = true;
      _tblReservedSpaceOuter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblReservedSpaceOuter.ColumnCount = 1;
      _tblReservedSpaceOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblReservedSpaceOuter.Controls.Add(_tblReservedSpaceHeading, 0, 0);
      _tblReservedSpaceOuter.Controls.Add(_lblReservedSpaceDescription, 0, 1);
      _tblReservedSpaceOuter.Controls.Add(_tblReservedSpaceSlider, 0, 2);
      _tblReservedSpaceOuter.Dock = DockStyle.Fill;
      _tblReservedSpaceOuter.Location = new Point(0, 86);
      _tblReservedSpaceOuter.Margin = new Padding(0, 20, 0, 0);
      _tblReservedSpaceOuter.Name = "_tblReservedSpaceOuter";
      _tblReservedSpaceOuter.RowCount = 4;
      _tblReservedSpaceOuter.RowStyles.Add(new RowStyle());
      _tblReservedSpaceOuter.RowStyles.Add(new RowStyle());
      _tblReservedSpaceOuter.RowStyles.Add(new RowStyle());
      _tblReservedSpaceOuter.RowStyles.Add(new RowStyle());
      _tblReservedSpaceOuter.Size = new Size(780, 189);
      _tblReservedSpaceOuter.TabIndex = 1;
      // 
      // _tblReservedSpaceHeading
      // 
      _tblReservedSpaceHeading.AutoSize = true;
      _tblReservedSpaceHeading.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblReservedSpaceHeading.ColumnCount = 2;
      _tblReservedSpaceHeading.ColumnStyles.Add(new ColumnStyle());
      _tblReservedSpaceHeading.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblReservedSpaceHeading.Controls.Add(_tblSeparator2, 1, 0);
      _tblReservedSpaceHeading.Controls.Add(_lblReservedMemoryHeading, 0, 0);
      _tblReservedSpaceHeading.Dock = DockStyle.Fill;
      _tblReservedSpaceHeading.Location = new Point(0, 0);
      _tblReservedSpaceHeading.Margin = new Padding(0, 0, 0, 20);
      _tblReservedSpaceHeading.Name = "_tblReservedSpaceHeading";
      _tblReservedSpaceHeading.RowCount = 1;
      _tblReservedSpaceHeading.RowStyles.Add(new RowStyle());
      _tblReservedSpaceHeading.Size = new Size(780, 18);
      _tblReservedSpaceHeading.TabIndex = 0;
      // 
      // _tblSeparator2
      // 
      _tblSeparator2.AutoSize = true;
      _tblSeparator2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblSeparator2.ColumnCount = 1;
      _tblSeparator2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblSeparator2.Controls.Add(_picSeparator2, 0, 1);
      _tblSeparator2.Dock = DockStyle.Fill;
      _tblSeparator2.Location = new Point(135, 0);
      _tblSeparator2.Margin = new Padding(0);
      _tblSeparator2.Name = "_tblSeparator2";
      _tblSeparator2.RowCount = 3;
      _tblSeparator2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblSeparator2.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
      _tblSeparator2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
      _tblSeparator2.Size = new Size(645, 18);
      _tblSeparator2.TabIndex = 2;
      // 
      // _picSeparator2
      // 
      _picSeparator2.Dock = DockStyle.Fill;
      _picSeparator2.Image = Properties.Resources.horizontalgrayline;
      _picSeparator2.Location = new Point(0, 8);
      _picSeparator2.Margin = new Padding(0);
      _picSeparator2.Name = "_picSeparator2";
      _picSeparator2.Size = new Size(645, 1);
      _picSeparator2.SizeMode = PictureBoxSizeMode.StretchImage;
      _picSeparator2.TabIndex = 0;
      _picSeparator2.TabStop = false;
      // 
      // _lblReservedMemoryHeading
      // 
      _lblReservedMemoryHeading.Anchor = AnchorStyles.Left;
      _lblReservedMemoryHeading.AutoSize = true;
      _lblReservedMemoryHeading.Location = new Point(3, 0);
      _lblReservedMemoryHeading.Margin = new Padding(3, 0, 4, 0);
      _lblReservedMemoryHeading.Name = "_lblReservedMemoryHeading";
      _lblReservedMemoryHeading.Size = new Size(128, 18);
      _lblReservedMemoryHeading.TabIndex = 0;
      _lblReservedMemoryHeading.Text = "Reserved Memory";
      // 
      // _lblReservedSpaceDescription
      // 
      _lblReservedSpaceDescription.AutoSize = true;
      _lblReservedSpaceDescription.Location = new Point(3, 38);
      _lblReservedSpaceDescription.Name = "_lblReservedSpaceDescription";
      _lblReservedSpaceDescription.Size = new Size(486, 36);
      _lblReservedSpaceDescription.TabIndex = 1;
      _lblReservedSpaceDescription.Text = "If you would like Media Sync to always keep some memory free on your \r\nBlackBerry after syncing, set the amount below:";
      // 
      // _tblReservedSpaceSlider
      // 
      _tblReservedSpaceSlider.AutoSize = true;
      _tblReservedSpaceSlider.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblReservedSpaceSlider.ColumnCount = 3;
      _tblReservedSpaceSlider.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 13.04348F));
      _tblReservedSpaceSlider.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 86.95652F));
      _tblReservedSpaceSlider.ColumnStyles.Add(new ColumnStyle());
      _tblReservedSpaceSlider.Controls.Add(_lblMinReservedSpace, 0, 0);
      _tblReservedSpaceSlider.Controls.Add(_lblMaxReservedSpace, 2, 0);
      _tblReservedSpaceSlider.Controls.Add(_trkReservedSpace, 1, 0);
      _tblReservedSpaceSlider.Controls.Add(_tblReservedSpaceValues, 1, 1);
      _tblReservedSpaceSlider.Dock = DockStyle.Fill;
      _tblReservedSpaceSlider.Location = new Point(0, 94);
      _tblReservedSpaceSlider.Margin = new Padding(0, 20, 0, 0);
      _tblReservedSpaceSlider.Name = "_tblReservedSpaceSlider";
      _tblReservedSpaceSlider.RowCount = 2;
      _tblReservedSpaceSlider.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _tblReservedSpaceSlider.RowStyles.Add(new RowStyle());
      _tblReservedSpaceSlider.Size = new Size(780, 95);
      _tblReservedSpaceSlider.TabIndex = 2;
      // 
      // _lblMinReservedSpace
      // 
      _lblMinReservedSpace.Anchor = AnchorStyles.Right;
      _lblMinReservedSpace.AutoSize = true;
      _lblMinReservedSpace.Location = new Point(75, 19);
      _lblMinReservedSpace.Name = "_lblMinReservedSpace";
      _lblMinReservedSpace.Size = new Size(16, 18);
      _lblMinReservedSpace.TabIndex = 0;
      _lblMinReservedSpace.Text = "0";
      // 
      // _lblMaxReservedSpace
      // 
      _lblMaxReservedSpace.Anchor = AnchorStyles.Left;
      _lblMaxReservedSpace.AutoSize = true;
      _lblMaxReservedSpace.Location = new Point(728, 19);
      _lblMaxReservedSpace.Name = "_lblMaxReservedSpace";
      _lblMaxReservedSpace.Size = new Size(48, 18);
      _lblMaxReservedSpace.TabIndex = 0;
      _lblMaxReservedSpace.Text = "16 GB";
      // 
      // _trkReservedSpace
      // 
      _trkReservedSpace.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      _trkReservedSpace.LargeChange = 2;
      _trkReservedSpace.Location = new Point(97, 2);
      _trkReservedSpace.Margin = new Padding(3, 2, 3, 2);
      _trkReservedSpace.Maximum = 20;
      _trkReservedSpace.Name = "_trkReservedSpace";
      _trkReservedSpace.Size = new Size(625, 53);
      _trkReservedSpace.TabIndex = 1;
      // 
      // _tblReservedSpaceValues
      // 
      _tblReservedSpaceValues.AutoSize = true;
      _tblReservedSpaceValues.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      _tblReservedSpaceValues.ColumnCount = 2;
      _tblReservedSpaceValues.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tblReservedSpaceValues.ColumnStyles.Add(new ColumnStyle());
      _tblReservedSpaceValues.Controls.Add(_lblReservedSpaceLegend, 0, 0);
      _tblReservedSpaceValues.Controls.Add(_lblReservedSpaceValue, 1, 0);
      _tblReservedSpaceValues.Controls.Add(_lblAvailableSpaceLegend, 0, 1);
      _tblReservedSpaceValues.Controls.Add(_lblAvailableSpaceValue, 1, 1);
      _tblReservedSpaceValues.Dock = DockStyle.Fill;
      _tblReservedSpaceValues.Location = new Point(94, 57);
      _tblReservedSpaceValues.Margin = new Padding(0);
      _tblReservedSpaceValues.Name = "_tblReservedSpaceValues";
      _tblReservedSpaceValues.RowCount = 1;
      _tblReservedSpaceValues.RowStyles.Add(new RowStyle());
      _tblReservedSpaceValues.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      _tblReservedSpaceValues.Size = new Size(631, 38);
      _tblReservedSpaceValues.TabIndex = 2;
      // 
      // _lblReservedSpaceLegend
      // 
      _lblReservedSpaceLegend.Anchor = AnchorStyles.Right;
      _lblReservedSpaceLegend.AutoSize = true;
      _lblReservedSpaceLegend.Location = new Point(369, 0);
      _lblReservedSpaceLegend.Name = "_lblReservedSpaceLegend";
      _lblReservedSpaceLegend.Size = new Size(74, 18);
      _lblReservedSpaceLegend.TabIndex = 0;
      _lblReservedSpaceLegend.Text = "Reserved:";
      // 
      // _lblReservedSpaceValue
      // 
      _lblReservedSpaceValue.Anchor = AnchorStyles.Left;
      _lblReservedSpaceValue.AutoSize = true;
      _lblReservedSpaceValue.Location = new Point(449, 0);
      _lblReservedSpaceValue.Name = "_lblReservedSpaceValue";
      _lblReservedSpaceValue.Size = new Size(179, 18);
      _lblReservedSpaceValue.TabIndex = 0;
      _lblReservedSpaceValue.Text = "Please set reserved space";
      // 
      // _lblAvailableSpaceLegend
      // 
      _lblAvailableSpaceLegend.Anchor = AnchorStyles.Right;
      _lblAvailableSpaceLegend.AutoSize = true;
      _lblAvailableSpaceLegend.Location = new Point(273, 19);
      _lblAvailableSpaceLegend.Name = "_lblAvailableSpaceLegend";
      _lblAvailableSpaceLegend.Size = new Size(170, 18);
      _lblAvailableSpaceLegend.TabIndex = 0;
      _lblAvailableSpaceLegend.Text = "Available for Media Sync:";
      // 
      // _lblAvailableSpaceValue
      // 
      _lblAvailableSpaceValue.Anchor = AnchorStyles.Left;
      _lblAvailableSpaceValue.AutoSize = true;
      _lblAvailableSpaceValue.Location = new Point(449, 19);
      _lblAvailableSpaceValue.Name = "_lblAvailableSpaceValue";
      _lblAvailableSpaceValue.Size = new Size(179, 18);
      _lblAvailableSpaceValue.TabIndex = 0;
      _lblAvailableSpaceValue.Text = "Please set reserved space";
      // 
      // SettingsDialog
      // 
      AutoScaleDimensions = new SizeF(8F, 16F);
      AutoScaleMode = AutoScaleMode.Font;
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      CancelButton = _btnCancel;
      ClientSize = new Size(868, 686);
      Controls.Add(_tblOuter);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      Margin = new Padding(3, 2, 3, 2);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "SettingsDialog";
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Options";
      _tblOuter.ResumeLayout(false);
      _tblOuter.PerformLayout();
      _tblButtons.ResumeLayout(false);
      _tblButtons.PerformLayout();
      _tabSettings.ResumeLayout(false);
      _tabGeneral.ResumeLayout(false);
      _tabGeneral.PerformLayout();
      _tblMediaSyncOuter.ResumeLayout(false);
      _tblMediaSyncOuter.PerformLayout();
      _tblMediaSyncInner.ResumeLayout(false);
      _tblMediaSyncInner.PerformLayout();
      _tblLanguage.ResumeLayout(false);
      _tblLanguage.PerformLayout();
      _tblMusic.ResumeLayout(false);
      _tblMusic.PerformLayout();
      _tblMusicHeading.ResumeLayout(false);
      _tblMusicHeading.PerformLayout();
      _tblSeparator.ResumeLayout(false);
      ((ISupportInitialize) _picSeparator).EndInit();
      _tblMusicSourceOuter.ResumeLayout(false);
      _tblMusicSourceOuter.PerformLayout();
      ((ISupportInitialize) _picMusicIcon).EndInit();
      _tblMusicSourceOptions.ResumeLayout(false);
      _tblMusicSourceOptions.PerformLayout();
      _tblPicture.ResumeLayout(false);
      _tblPicture.PerformLayout();
      _tblPicturesHeading.ResumeLayout(false);
      _tblPicturesHeading.PerformLayout();
      _tblSeparator1.ResumeLayout(false);
      ((ISupportInitialize) _picSeparator1).EndInit();
      _tblPictureOptionsOuter.ResumeLayout(false);
      _tblPictureOptionsOuter.PerformLayout();
      ((ISupportInitialize) _picPictureIcon).EndInit();
      _tblPicturesOptionsInner.ResumeLayout(false);
      _tblPicturesOptionsInner.PerformLayout();
      _tblImportPath.ResumeLayout(false);
      _tblImportPath.PerformLayout();
      _tabDevice.ResumeLayout(false);
      _tabDevice.PerformLayout();
      _tblBlackBerryOuter.ResumeLayout(false);
      _tblBlackBerryOuter.PerformLayout();
      _tblBlackBerryInner.ResumeLayout(false);
      _tblBlackBerryInner.PerformLayout();
      _tblClearMediaOuter.ResumeLayout(false);
      _tblClearMediaOuter.PerformLayout();
      _tblDeleteMedia.ResumeLayout(false);
      _tblDeleteMedia.PerformLayout();
      _tblClearMemoryHeading.ResumeLayout(false);
      _tblClearMemoryHeading.PerformLayout();
      _tblSeparator3.ResumeLayout(false);
      ((ISupportInitialize) _picSeparator3).EndInit();
      _tblDeviceDriveOptions.ResumeLayout(false);
      _tblDeviceDriveOptions.PerformLayout();
      _tblReservedSpaceOuter.ResumeLayout(false);
      _tblReservedSpaceOuter.PerformLayout();
      _tblReservedSpaceHeading.ResumeLayout(false);
      _tblReservedSpaceHeading.PerformLayout();
      _tblSeparator2.ResumeLayout(false);
      ((ISupportInitialize) _picSeparator2).EndInit();
      _tblReservedSpaceSlider.ResumeLayout(false);
      _tblReservedSpaceSlider.PerformLayout();
      ((ISupportInitialize) _trkReservedSpace).EndInit();
      _tblReservedSpaceValues.ResumeLayout(false);
      _tblReservedSpaceValues.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }

    #endregion
  }
}
