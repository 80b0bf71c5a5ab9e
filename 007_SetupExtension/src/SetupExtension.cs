/*
 * Builds two wizard panels whose text comes from the SetupExtensionStrings resources, in the
 * language that the shared GenericEventPublisher reports. On load, the welcome panel refreshes its
 * labels and reads one SLA.ini section per country into a LicenseInfo array sorted by localized
 * display name. It then fills the country combo box and preselects the entry matching
 * PSZ_USERCOUNTRY. Picking a country writes that entry's InstallSLA and CountryCode back onto
 * GenericEventPublisher, which is the state both panels share with their caller. Both panels
 * rebuild their culture and label text on every Paint, so a language change made elsewhere shows
 * at the next repaint.
 */
namespace SetupExtension
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Management;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;
    using SetupDll;
    using System.IO;

    public delegate void SLADownloadDelegate(bool bDownloadOk);

    public delegate void LicenseNextButtonHandler(bool bEnable);

    public delegate void LicenseCancelButtonHandler();

    /// <summary>
    /// The panels use only GenericEventPublisher from this interface, reading language, product
    /// name and source path from it and writing the chosen country and licence file name to it.
    /// </summary>
    public interface IEventPublisher_Project
    {
        SetupDll.IEventPublisher GenericEventPublisher { get; }

        void StartSLADownload(SLADownloadDelegate notifyWhenFinished);
    }

    public class PanelWelcome : UserControl
    {
        /// <summary>
        /// Filled by SlaIni_Read and sorted by DisplayName; combo box indexes are used directly as
        /// indexes into this array.
        /// </summary>
        private LicenseInfo[] _licenseList;
        /// <summary>
        /// Built from GetLanguage; it selects resource strings and drives the display-name sort.
        /// </summary>
        private CultureInfo ci;
        private ComboBox Welcome_ComboBoxCountry;
        private Label Welcome_LabelSelect;
        private Label Welcome_LabelWizard;
        private Label Welcome_LabelWelcome;
        private PictureBox Welcome_PictureBox;
        private Container components;
        private IEventPublisher_Project _iEventPublisher;
        /// <summary>
        /// Lookups pass ci explicitly, so the text follows the installer's language instead of the
        /// thread's UI culture.
        /// </summary>
        private readonly ResourceManager LocRM = new ResourceManager("SetupExtension.Resources.SetupExtensionStrings", typeof (PanelWelcome).Assembly);

        public PanelWelcome(IEventPublisher_Project iEventPublisher)
        {
            _iEventPublisher = iEventPublisher;
            ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());

            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var componentResourceManager = new ComponentResourceManager(typeof (PanelWelcome));
            Welcome_ComboBoxCountry = new ComboBox();
            Welcome_LabelSelect = new Label();
            Welcome_LabelWizard = new Label();
            Welcome_LabelWelcome = new Label();
            Welcome_PictureBox = new PictureBox();
            ((ISupportInitialize) Welcome_PictureBox).BeginInit();
            SuspendLayout();
            Welcome_ComboBoxCountry.DropDownStyle = ComboBoxStyle.DropDownList;
            Welcome_ComboBoxCountry.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Welcome_ComboBoxCountry.Location = new Point(181, 216);
            Welcome_ComboBoxCountry.Name = "Welcome_ComboBoxCountry";
            Welcome_ComboBoxCountry.Size = new Size(226, 23);
            Welcome_ComboBoxCountry.Sorted = true;
            Welcome_ComboBoxCountry.TabIndex = 24;
            Welcome_ComboBoxCountry.SelectedIndexChanged += (Welcome_ComboBoxCountry_SelectedIndexChanged);
            Welcome_LabelSelect.BackColor = Color.White;
            Welcome_LabelSelect.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Welcome_LabelSelect.ForeColor = Color.Black;
            Welcome_LabelSelect.ImageAlign = ContentAlignment.TopLeft;
            Welcome_LabelSelect.Location = new Point(181, 184);
            Welcome_LabelSelect.Name = "Welcome_LabelSelect";
            Welcome_LabelSelect.Size = new Size(258, 28);
            Welcome_LabelSelect.TabIndex = 23;
            Welcome_LabelWizard.BackColor = Color.White;
            Welcome_LabelWizard.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Welcome_LabelWizard.ForeColor = Color.Black;
            Welcome_LabelWizard.ImageAlign = ContentAlignment.TopLeft;
            Welcome_LabelWizard.Location = new Point(181, 88);
            Welcome_LabelWizard.Name = "Welcome_LabelWizard";
            Welcome_LabelWizard.Size = new Size(258, 83);
            Welcome_LabelWizard.TabIndex = 22;
            Welcome_LabelWelcome.BackColor = Color.White;
            Welcome_LabelWelcome.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            Welcome_LabelWelcome.ForeColor = Color.Black;
            Welcome_LabelWelcome.ImageAlign = ContentAlignment.TopLeft;
            Welcome_LabelWelcome.Location = new Point(181, 27);
            Welcome_LabelWelcome.Name = "Welcome_LabelWelcome";
            Welcome_LabelWelcome.Size = new Size(258, 56);
            Welcome_LabelWelcome.TabIndex = 21;
            Welcome_LabelWelcome.Text = "test";
            Welcome_PictureBox.Image = ((Image) (componentResourceManager.GetObject("Welcome_PictureBox.Image")));
            Welcome_PictureBox.Location = new Point(0, 0);
            Welcome_PictureBox.Name = "Welcome_PictureBox";
            Welcome_PictureBox.Size = new Size(463, 312);
            Welcome_PictureBox.TabIndex = 20;
            Welcome_PictureBox.TabStop = false;
            BackColor = SystemColors.Control;
            Controls.Add(Welcome_ComboBoxCountry);
            Controls.Add(Welcome_LabelSelect);
            Controls.Add(Welcome_LabelWizard);
            Controls.Add(Welcome_LabelWelcome);
            Controls.Add(Welcome_PictureBox);
            Font = new Font("Arial", 9f);
            Name = "PanelWelcome";
            Size = new Size(456, 320);
            Load += (PanelWelcome_Load);
            Paint += (panelWelcome_Paint);
            ((ISupportInitialize) Welcome_PictureBox).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// SelectedIndex indexes _licenseList directly, so the combo box order must match the array
        /// order; the stored CountryCode is the raw SLA.ini section name.
        /// </summary>
        private void Welcome_ComboBoxCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            _iEventPublisher.GenericEventPublisher.PSZ_INSTALLSLA = _licenseList[Welcome_ComboBoxCountry.SelectedIndex].InstallSLA;
            _iEventPublisher.GenericEventPublisher.PSZ_USERCOUNTRY = _licenseList[Welcome_ComboBoxCountry.SelectedIndex].CountryCode;
            UpdateStrings();
        }

        /// <summary>
        /// Recreates ci from GetLanguage on each call, so the labels pick up a language changed
        /// after construction; the header string is formatted with ProductDisplayName.
        /// </summary>
        private void UpdateStrings()
        {
            ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());
            Welcome_LabelWelcome.Text = string.Format(LocRM.GetString("IDS_WELCOME_HEADER", ci), _iEventPublisher.GenericEventPublisher.ProductDisplayName);
            Welcome_LabelWizard.Text = (LocRM.GetString("IDS_WELCOME_BOTTOM", ci));
            Welcome_LabelSelect.Text = (LocRM.GetString("IDS_WELCOME_SELECTION", ci));
        }

        private void panelWelcome_Paint(object sender, PaintEventArgs e)
        {
            UpdateStrings();
        }

        /// <summary>
        /// Does nothing on an empty list; otherwise adds every DisplayName and preselects the last
        /// entry whose country code matches.
        /// </summary>
        private void PopulateWelcome_ComboBoxCountry()
        {
            if (_licenseList.Length > 0)
            {
                for (int i = 0; i < _licenseList.Length; i++)
                {
                    LicenseInfo licenseInfo = _licenseList[i];
                    // The combo box is Sorted, so each item lands in its sorted slot; index i
                    // matches that slot only because _licenseList was already sorted by display
                    // name.
                    Welcome_ComboBoxCountry.Items.Add(licenseInfo.DisplayName);

                    // Only the section name is lowered, so PSZ_USERCOUNTRY must already be
                    // lowercase to match; for example, section "DE" matches "de" but not "DE".
                    if (licenseInfo.CountryCode.ToLower() == _iEventPublisher.GenericEventPublisher.PSZ_USERCOUNTRY)
                    {
                        // Setting SelectedIndex raises SelectedIndexChanged, which also stores the
                        // country code and refreshes the labels.
                        Welcome_ComboBoxCountry.SelectedIndex = i;
                        _iEventPublisher.GenericEventPublisher.PSZ_INSTALLSLA = _licenseList[Welcome_ComboBoxCountry.SelectedIndex].InstallSLA;
                    }
                }
            }
        }

        /// <summary>
        /// One SLA.ini section: CountryCode is the section name, the names come from DisplayName_
        /// keys, and InstallSLA names the licence file.
        /// </summary>
        public struct LicenseInfo
        {
            public string CountryCode;
            public string DisplayName;
            public string EnName;
            public string InstallSLA;
        }

        /// <summary>
        /// Prefers an SLA.ini in the temp folder over the one in the installer's source path.
        /// </summary>
        private void SlaIni_Read()
        {
            string strIniFilename = Path.Combine(Path.GetTempPath(), "SLA.ini");
            if (!File.Exists(strIniFilename))
                strIniFilename = Path.Combine(_iEventPublisher.GenericEventPublisher.SourcePath, "SLA.ini");

            var sectionNamesBuffer = new byte[2048];
            IniWrapper.GetPrivateProfileSectionNames(sectionNamesBuffer, sectionNamesBuffer.Length / 2, strIniFilename);
            // The buffer starts zeroed, so after UTF-16 decoding the names are separated by null
            // characters and followed by null padding; splitting on the single null character and
            // dropping empty pieces leaves only the names.
            string text = Encoding.Unicode.GetString(sectionNamesBuffer);
            string[] stringList = text.Split(new char[1]);

            var sectionList = new ArrayList();
            foreach (string t in stringList)
            {
                if (t != "")
                    sectionList.Add(t);
            }

            string langCode = _iEventPublisher.GenericEventPublisher.GetLanguage();
            // Maps culture names to the key suffixes used in SLA.ini; for example, "pt-BR" is
            // lowered to "pt-br" and becomes "pt_br". Any other language keeps its full name as
            // GetLanguage returned it.
            switch (langCode.ToLower())
            {
                case "en-us":
                    langCode = "en";
                    break;

                case "cs-cz":
                    langCode = "cs";
                    break;

                case "de-de":
                    langCode = "de";
                    break;

                case "es-es":
                    langCode = "es";
                    break;

                case "fr-fr":
                    langCode = "fr";
                    break;

                case "hu-hu":
                    langCode = "hu";
                    break;

                case "id-id":
                    langCode = "id";
                    break;

                case "it-it":
                    langCode = "it";
                    break;

                case "ja-jp":
                    langCode = "ja";
                    break;

                case "ko-kr":
                    langCode = "ko";
                    break;

                case "nl-nl":
                    langCode = "nl";
                    break;

                case "pl-pl":
                    langCode = "pl";
                    break;

                case "pt-br":
                    langCode = "pt_br";
                    break;

                case "pt-pt":
                    langCode = "pt_eu";
                    break;

                case "ru-ru":
                    langCode = "ru";
                    break;

                case "tr-tr":
                    langCode = "tr";
                    break;

                case "zh-cn":
                    langCode = "zh_cn";
                    break;

                case "zh-tw":
                    langCode = "zh_tw";
                    break;
            }

            var stringBuilder = new StringBuilder(255);
            // Probes only the first section: if it lacks a DisplayName_ key for this language,
            // every section is read with the English keys.
            IniWrapper.GetPrivateProfileString((string)sectionList[0], "DisplayName_" + langCode, "Default", stringBuilder, stringBuilder.Capacity, strIniFilename);
            if (stringBuilder.ToString() == "Default")
            {
                // DisplayName_xx is not found. Use English.
                langCode = "en";
            }
                _licenseList = new LicenseInfo[sectionList.Count];
               for (int i = 0; i < sectionList.Count; i++)
                {
                    string sectionName = (string)sectionList[i];

                    stringBuilder = new StringBuilder(255);
                    // A missing key leaves DisplayName as the literal "Default".
                    IniWrapper.GetPrivateProfileString(sectionName, "DisplayName_" + langCode, "Default", stringBuilder, stringBuilder.Capacity, strIniFilename);
                    _licenseList[i].CountryCode = sectionName;
                    _licenseList[i].DisplayName = stringBuilder.ToString();

                    var englishName = new StringBuilder(255);
                    IniWrapper.GetPrivateProfileString(sectionName, "DisplayName_en", "Default", englishName, englishName.Capacity, strIniFilename);
                    _licenseList[i].EnName = englishName.ToString();

                    // InstallSLA is filled only for sections that have a display name in the
                    // chosen language; other entries keep it null.
                    if (stringBuilder.ToString() != "Default")
                    {
                        stringBuilder = new StringBuilder(255);
                        IniWrapper.GetPrivateProfileString(sectionName, "InstallSLA", "Default", stringBuilder, stringBuilder.Capacity, strIniFilename);
                        if (stringBuilder.ToString() == "Default")
                        {
                            stringBuilder.Replace("Default", "license_" + sectionName + ".rtf");
                        }
                        _licenseList[i].InstallSLA = stringBuilder.ToString();
                    }
                }

                // Bubble sort by DisplayName using ci's comparison with StringSort, so the order
                // follows the installer language rather than ordinal order.
                if (_licenseList.Length > 0)
                {
                    for (int i = _licenseList.Length; i > 1; i--)
                    {
                        for (int j = 0; j < i - 1; j++)
                        {
                            LicenseInfo current = _licenseList[j];
                            LicenseInfo next = _licenseList[j + 1];
                            if (ci.CompareInfo.Compare(current.DisplayName, next.DisplayName, CompareOptions.StringSort) > 0)
                            {
                                LicenseInfo swap = _licenseList[j];
                                _licenseList[j] = _licenseList[j + 1];
                                _licenseList[j + 1] = swap;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Strings are set first so ci reflects the current language before the list is sorted; the
        /// combo box is then filled from the sorted list.
        /// </summary>
        private void PanelWelcome_Load(object sender, EventArgs e)
        {
            UpdateStrings();
            SlaIni_Read();
            PopulateWelcome_ComboBoxCountry();
        }
    }

    /// <summary>
    /// Shows one bold label with the localized failure text naming the product, over a full-size
    /// image.
    /// </summary>
    public class panelSetupCompleteError : UserControl
    {
        private Label label1;
        private Container components;
        private IEventPublisher_Project _iEventPublisher;
        private PictureBox pictureBox1;
        private CultureInfo _ci;
        private readonly ResourceManager _locRm = new ResourceManager("SetupExtension.Resources.SetupExtensionStrings", typeof(panelSetupCompleteError).Assembly);

        public panelSetupCompleteError(IEventPublisher_Project iEventPublisher)
        {
            _iEventPublisher = iEventPublisher;
            _ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());

            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var componentResourceManager = new ComponentResourceManager(typeof(panelSetupCompleteError));
            label1 = new Label();
            pictureBox1 = new PictureBox();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            label1.BackColor = Color.White;
            label1.Font = new Font("Arial", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            label1.ForeColor = Color.Black;
            label1.Location = new Point(181, 27);
            label1.Name = "label1";
            label1.Size = new Size(258, 56);
            label1.TabIndex = 0;
            label1.Text = "Setup Failed.";
            pictureBox1.Image = ((Image)(componentResourceManager.GetObject("pictureBox1.Image")));
            pictureBox1.Location = new Point(0, 0);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(463, 312);
            pictureBox1.TabIndex = 35;
            pictureBox1.TabStop = false;
            BackColor = Color.Transparent;
            Controls.Add(label1);
            Controls.Add(pictureBox1);
            Font = new Font("Microsoft Sans Serif", 8f);
            Name = "panelSetupCompleteError";
            Size = new Size(456, 320);
            Load += (panelSetupCompleteError_Load);
            Paint += (panelSetupCompleteError_Paint);
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
        }

        private void panelSetupCompleteError_Load(object sender, EventArgs e)
        {
            UpdateStrings();
        }

        /// <summary>
        /// Runs on Load and every Paint, rebuilding the culture from GetLanguage so the message
        /// follows the current installer language.
        /// </summary>
        private void UpdateStrings()
        {
            _ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());
            label1.Text = string.Format(_locRm.GetString("IDS_INSTALL_FAILED", _ci), _iEventPublisher.GenericEventPublisher.ProductDisplayName);
        }

        private void panelSetupCompleteError_Paint(object sender, PaintEventArgs e)
        {
            UpdateStrings();
        }
    }
}
