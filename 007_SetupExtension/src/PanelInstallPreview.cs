/*
 * Shows an installer options page and writes the user's choices back to the shared setup state
 * reached through GenericEventPublisher: the desktop shortcut flag as "1" or "0", the setup
 * language as a numeric code string, and the target folder in TARGETDIR. On load, the page fills
 * its captions from localized resources, sets the check box from the stored flag, then fills and
 * selects the language list. Each later language change sets the language and reloads every
 * caption. Browsing for a folder runs the choice through ValidatePath, which uses a WMI list of
 * fixed drives and a profile-folder check, and then deletes empty folders left at the old or new
 * path.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Management;
using System.Resources;
using System.Globalization;
using Microsoft.Win32;

using SetupDll;
namespace SetupExtension
{
    #region Setup Namespace

    /// <summary>
    /// This is where the settings are displayed for the user to see
    /// when the user decides to install software.
    /// </summary>
    public  class PanelInstallPreview : System.Windows.Forms.UserControl
    {
        #region Controls
        private System.Windows.Forms.ComboBox    InstallPreview_ComboBoxPreferredLanguage;
        private System.Windows.Forms.CheckBox    InstallPreview_CheckBoxShortcut;
        private System.Windows.Forms.GroupBox    InstallPreview_GroupBoxInstallPath;
        private System.Windows.Forms.Button      InstallPreview_ButtonBrowse;
        private System.Windows.Forms.Label       InstallPreview_LabelInstallPath;
        private System.Windows.Forms.Label       InstallPreview_LabelDesc;
        private System.Windows.Forms.Label       InstallPreview_LabelTitle;
        private System.Windows.Forms.GroupBox    InstallPreview_GroupBoxSetupOptions;
        private System.Windows.Forms.Label       InstallPreview_LabelPreferredLanguage;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Culture for every resource lookup; UpdateStrings rebuilds it from the publisher's
        /// language, so lookups follow the latest SetLanguage call.
        /// </summary>
        private System.Globalization.CultureInfo _ci;
        private System.Windows.Forms.PictureBox  pictureBox1;
        private System.Windows.Forms.Label label1;

        #endregion

        /// <summary>
        /// Reads strings from the SetupExtensionStrings resources embedded in this assembly; every
        /// lookup passes _ci so the chosen language is used.
        /// </summary>
        private ResourceManager _locRm = new ResourceManager("SetupExtension.Resources.SetupExtensionStrings", typeof(PanelInstallPreview).Assembly);
        /// <summary>
        /// Shared setup state that every handler reads and writes; the constructor dereferences it
        /// at once, so it must not be null.
        /// </summary>
        IEventPublisher_Project _iEventPublisher = null;
        string                  _sourcePath      = null;
        /// <summary>
        /// Used as the caption of every validation message box.
        /// </summary>
        string                  _productDisplayName      = null;


        /// <summary>
        /// Constructor accepts IEventPublisher_Project
        /// 
        /// </summary>
        /// <param name="iEventPublisher"></param>
        public PanelInstallPreview(IEventPublisher_Project iEventPublisher)
        {
            _iEventPublisher = iEventPublisher;
            // Built here as well as in UpdateStrings, so _ci is ready before the first lookup.
            _ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());

            _sourcePath = _iEventPublisher.GenericEventPublisher.SourcePath; 
            _productDisplayName = _iEventPublisher.GenericEventPublisher.ProductDisplayName;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// 
        /// </summary>
        private void InitializeComponent()
        {
            this.InstallPreview_ComboBoxPreferredLanguage = new System.Windows.Forms.ComboBox();
            this.InstallPreview_CheckBoxShortcut = new System.Windows.Forms.CheckBox();
            this.InstallPreview_GroupBoxInstallPath = new System.Windows.Forms.GroupBox();
            this.InstallPreview_ButtonBrowse = new System.Windows.Forms.Button();
            this.InstallPreview_LabelInstallPath = new System.Windows.Forms.Label();
            this.InstallPreview_LabelDesc = new System.Windows.Forms.Label();
            this.InstallPreview_LabelTitle = new System.Windows.Forms.Label();
            this.InstallPreview_GroupBoxSetupOptions = new System.Windows.Forms.GroupBox();
            this.InstallPreview_LabelPreferredLanguage = new System.Windows.Forms.Label();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.InstallPreview_GroupBoxInstallPath.SuspendLayout();
            this.InstallPreview_GroupBoxSetupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // InstallPreview_ComboBoxPreferredLanguage
            // 
            this.InstallPreview_ComboBoxPreferredLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.InstallPreview_ComboBoxPreferredLanguage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.InstallPreview_ComboBoxPreferredLanguage.Location = new System.Drawing.Point(190, 51);
            this.InstallPreview_ComboBoxPreferredLanguage.Name = "InstallPreview_ComboBoxPreferredLanguage";
            this.InstallPreview_ComboBoxPreferredLanguage.Size = new System.Drawing.Size(240, 21);
            this.InstallPreview_ComboBoxPreferredLanguage.Sorted = true;
            this.InstallPreview_ComboBoxPreferredLanguage.TabIndex = 2;
            this.InstallPreview_ComboBoxPreferredLanguage.SelectedIndexChanged += new System.EventHandler(this.InstallPreview_ComboBoxPreferredLanguage_SelectedIndexChanged);
            // 
            // InstallPreview_CheckBoxShortcut
            // 
            this.InstallPreview_CheckBoxShortcut.BackColor = System.Drawing.Color.Transparent;
            this.InstallPreview_CheckBoxShortcut.Checked = true;
            this.InstallPreview_CheckBoxShortcut.CheckState = System.Windows.Forms.CheckState.Checked;
            this.InstallPreview_CheckBoxShortcut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.InstallPreview_CheckBoxShortcut.ForeColor = System.Drawing.Color.Black;
            this.InstallPreview_CheckBoxShortcut.Location = new System.Drawing.Point(8, 19);
            this.InstallPreview_CheckBoxShortcut.Name = "InstallPreview_CheckBoxShortcut";
            this.InstallPreview_CheckBoxShortcut.Size = new System.Drawing.Size(264, 24);
            this.InstallPreview_CheckBoxShortcut.TabIndex = 0;
            this.InstallPreview_CheckBoxShortcut.Text = "&Add a shortcut to the desktop";
            this.InstallPreview_CheckBoxShortcut.UseVisualStyleBackColor = false;
            this.InstallPreview_CheckBoxShortcut.CheckedChanged += new System.EventHandler(this.InstallPreview_CheckBoxShortcut_CheckedChanged);
            // 
            // InstallPreview_GroupBoxInstallPath
            // 
            this.InstallPreview_GroupBoxInstallPath.BackColor = System.Drawing.Color.Transparent;
            this.InstallPreview_GroupBoxInstallPath.Controls.Add(this.InstallPreview_ButtonBrowse);
            this.InstallPreview_GroupBoxInstallPath.Controls.Add(this.InstallPreview_LabelInstallPath);
            this.InstallPreview_GroupBoxInstallPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.InstallPreview_GroupBoxInstallPath.ForeColor = System.Drawing.Color.Black;
            this.InstallPreview_GroupBoxInstallPath.Location = new System.Drawing.Point(8, 216);
            this.InstallPreview_GroupBoxInstallPath.Name = "InstallPreview_GroupBoxInstallPath";
            this.InstallPreview_GroupBoxInstallPath.Size = new System.Drawing.Size(448, 80);
            this.InstallPreview_GroupBoxInstallPath.TabIndex = 4;
            this.InstallPreview_GroupBoxInstallPath.TabStop = false;
            this.InstallPreview_GroupBoxInstallPath.Text = "Destination Folder";
            // 
            // InstallPreview_ButtonBrowse
            // 
            this.InstallPreview_ButtonBrowse.BackColor = System.Drawing.Color.Transparent;
            this.InstallPreview_ButtonBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.InstallPreview_ButtonBrowse.ForeColor = System.Drawing.Color.Black;
            this.InstallPreview_ButtonBrowse.Location = new System.Drawing.Point(343, 24);
            this.InstallPreview_ButtonBrowse.Name = "InstallPreview_ButtonBrowse";
            this.InstallPreview_ButtonBrowse.Size = new System.Drawing.Size(99, 32);
            this.InstallPreview_ButtonBrowse.TabIndex = 1;
            this.InstallPreview_ButtonBrowse.Text = "B&rowse";
            this.InstallPreview_ButtonBrowse.UseVisualStyleBackColor = false;
            this.InstallPreview_ButtonBrowse.Click += new System.EventHandler(this.InstallPreview_ButtonBrowse_Click);
            // 
            // InstallPreview_LabelInstallPath
            // 
            this.InstallPreview_LabelInstallPath.BackColor = System.Drawing.Color.Transparent;
            this.InstallPreview_LabelInstallPath.ForeColor = System.Drawing.Color.Black;
            this.InstallPreview_LabelInstallPath.Location = new System.Drawing.Point(8, 24);
            this.InstallPreview_LabelInstallPath.Name = "InstallPreview_LabelInstallPath";
            this.InstallPreview_LabelInstallPath.Size = new System.Drawing.Size(329, 48);
            this.InstallPreview_LabelInstallPath.TabIndex = 0;
            // 
            // InstallPreview_LabelDesc
            // 
            this.InstallPreview_LabelDesc.BackColor = System.Drawing.Color.Transparent;
            this.InstallPreview_LabelDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.InstallPreview_LabelDesc.ForeColor = System.Drawing.Color.Black;
            this.InstallPreview_LabelDesc.Location = new System.Drawing.Point(8, 64);
            this.InstallPreview_LabelDesc.Name = "InstallPreview_LabelDesc";
            this.InstallPreview_LabelDesc.Size = new System.Drawing.Size(448, 40);
            this.InstallPreview_LabelDesc.TabIndex = 2;
            this.InstallPreview_LabelDesc.Text = "the software will be installed with these settings.";
            // 
            // InstallPreview_LabelTitle
            // 
            this.InstallPreview_LabelTitle.BackColor = System.Drawing.Color.Transparent;
            this.InstallPreview_LabelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.InstallPreview_LabelTitle.ForeColor = System.Drawing.Color.Black;
            this.InstallPreview_LabelTitle.Location = new System.Drawing.Point(8, 24);
            this.InstallPreview_LabelTitle.Name = "InstallPreview_LabelTitle";
            this.InstallPreview_LabelTitle.Size = new System.Drawing.Size(216, 24);
            this.InstallPreview_LabelTitle.TabIndex = 0;
            this.InstallPreview_LabelTitle.Text = "Required";
            this.InstallPreview_LabelTitle.Visible = false;
            // 
            // InstallPreview_GroupBoxSetupOptions
            // 
            this.InstallPreview_GroupBoxSetupOptions.BackColor = System.Drawing.Color.Transparent;
            this.InstallPreview_GroupBoxSetupOptions.Controls.Add(this.InstallPreview_CheckBoxShortcut);
            this.InstallPreview_GroupBoxSetupOptions.Controls.Add(this.InstallPreview_LabelPreferredLanguage);
            this.InstallPreview_GroupBoxSetupOptions.Controls.Add(this.InstallPreview_ComboBoxPreferredLanguage);
            this.InstallPreview_GroupBoxSetupOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.InstallPreview_GroupBoxSetupOptions.ForeColor = System.Drawing.Color.Black;
            this.InstallPreview_GroupBoxSetupOptions.Location = new System.Drawing.Point(8, 104);
            this.InstallPreview_GroupBoxSetupOptions.Name = "InstallPreview_GroupBoxSetupOptions";
            this.InstallPreview_GroupBoxSetupOptions.Size = new System.Drawing.Size(448, 96);
            this.InstallPreview_GroupBoxSetupOptions.TabIndex = 3;
            this.InstallPreview_GroupBoxSetupOptions.TabStop = false;
            this.InstallPreview_GroupBoxSetupOptions.Text = "Setup Options";
            // 
            // InstallPreview_LabelPreferredLanguage
            // 
            this.InstallPreview_LabelPreferredLanguage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.InstallPreview_LabelPreferredLanguage.ForeColor = System.Drawing.Color.Black;
            this.InstallPreview_LabelPreferredLanguage.Location = new System.Drawing.Point(8, 56);
            this.InstallPreview_LabelPreferredLanguage.Name = "InstallPreview_LabelPreferredLanguage";
            this.InstallPreview_LabelPreferredLanguage.Size = new System.Drawing.Size(176, 16);
            this.InstallPreview_LabelPreferredLanguage.TabIndex = 1;
            this.InstallPreview_LabelPreferredLanguage.Text = "Preferred Language:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SetupExtension.Properties.Resources.WideBanner1;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(463, 61);
            this.pictureBox1.TabIndex = 55;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(16, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Setup Options";
            // 
            // PanelInstallPreview
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.InstallPreview_GroupBoxInstallPath);
            this.Controls.Add(this.InstallPreview_LabelDesc);
            this.Controls.Add(this.InstallPreview_LabelTitle);
            this.Controls.Add(this.InstallPreview_GroupBoxSetupOptions);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.Name = "PanelInstallPreview";
            this.Size = new System.Drawing.Size(456, 320);
            this.Load += new System.EventHandler(this.PanelInstallPreview_Load);
            this.InstallPreview_GroupBoxInstallPath.ResumeLayout(false);
            this.InstallPreview_GroupBoxSetupOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Runs when the control loads. Captions come first, then the shortcut flag, and the
        /// language list is filled last, because selecting its default entry raises
        /// SelectedIndexChanged, which calls SetLanguage and UpdateStrings again.
        /// </summary>
        private  void PanelInstallPreview_Load(object sender, EventArgs e)
        {
            UpdateStrings();
         
            // Only the exact string "1" ticks the box; any other value, including null, unticks
            // it. The designer starts the box ticked, so unticking raises CheckedChanged, which
            // stores "0". A stored "yes" therefore ends up as "0".
            if(0 == string.Compare(_iEventPublisher.GenericEventPublisher.ADD_DESKTOP_SHORTCUT, "1"))
            {
                InstallPreview_CheckBoxShortcut.Checked = true;
            }else{
                InstallPreview_CheckBoxShortcut.Checked = false;
            }
            PopulateLanguageCombo();
            // Setting SelectedItem raises SelectedIndexChanged only when the name matches a list
            // entry; a name not in the list leaves the selection unchanged.
            SelectDefaultLanguageCombo();
        }
        /// <summary>
        /// Rebuilds _ci from the publisher's current language and reapplies every localized
        /// caption, so it must run after SetLanguage for a change to show. The path label is not
        /// localized; it shows TARGETDIR as stored.
        /// </summary>
        private void UpdateStrings()
        {
            _ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());	

            // The same options string feeds the hidden title label, the banner label and the group
            // box.
            InstallPreview_LabelTitle.Text                 = _locRm.GetString("IDS_INSTALLER_OPTIONS"               , _ci);
            label1.Text											= _locRm.GetString("IDS_INSTALLER_OPTIONS"               , _ci);
            InstallPreview_GroupBoxSetupOptions.Text		= _locRm.GetString("IDS_INSTALLER_OPTIONS"               , _ci);
            InstallPreview_CheckBoxShortcut.Text           = _locRm.GetString("IDS_INSTALLPREVIEW_DESKTOPSHORTCUT"  , _ci);
            InstallPreview_GroupBoxInstallPath.Text        = _locRm.GetString("IDS_INSTALLPREVIEW_DESTINATIONFOLDER", _ci);
            InstallPreview_LabelDesc.Text                  = _locRm.GetString("IDS_INSTALLPREVIEW_DESCRIPTION"      , _ci);
            InstallPreview_LabelPreferredLanguage.Text     = _locRm.GetString("IDS_INSTALLPREVIEW_PREFERREDLANGUAGE", _ci);
            InstallPreview_ButtonBrowse.Text               = _locRm.GetString("IDS_INSTALLPREVIEW_BROWSE"           , _ci);
            InstallPreview_LabelInstallPath.Text			= _iEventPublisher.GenericEventPublisher.TARGETDIR;
            folderBrowserDialog.Description                = _locRm.GetString("IDS_CHOOSE_FOLDER"                   , _ci);

            // ParentForm is dereferenced directly, so the control must be hosted on a form when
            // this runs; invalidating the whole form repaints it with the new texts.
            ParentForm.Invalidate();
        }


        /// <summary>
        /// Lets the user pick a new target folder. The current TARGETDIR is created first if it is
        /// missing, so the dialog can open on it. Afterwards, any empty folders left by creating or
        /// browsing are removed, whatever the dialog result.
        /// </summary>
        private void InstallPreview_ButtonBrowse_Click(object sender, System.EventArgs e)
        {
            string orgPath = _iEventPublisher.GenericEventPublisher.TARGETDIR;
            if(false == System.IO.Directory.Exists(orgPath))
            {
                System.IO.Directory.CreateDirectory( orgPath );
            }
            folderBrowserDialog.SelectedPath = orgPath;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                folderBrowserDialog.SelectedPath = CPath.GetPathAsFolder(folderBrowserDialog.SelectedPath);
                // TARGETDIR changes only when the chosen folder differs under an exact,
                // case-sensitive compare and passes ValidatePath; re-picking the same folder skips
                // validation and its messages.
                if(0 != string.Compare(orgPath, folderBrowserDialog.SelectedPath) && ValidatePath(folderBrowserDialog.SelectedPath))
                {
                    _iEventPublisher.GenericEventPublisher.TARGETDIR = folderBrowserDialog.SelectedPath;
                    InstallPreview_LabelInstallPath.Text = folderBrowserDialog.SelectedPath;
                }
            }
            // Runs on every dialog exit. On cancel, SelectedPath still equals orgPath, so only the
            // original folder is pruned. Otherwise both the new and the original folder are pruned
            // if empty. Only emptiness is checked, so an empty folder goes even if it has just
            // become TARGETDIR.
            RemoveCreatedDirectories(folderBrowserDialog.SelectedPath);
            if(0!= string.Compare(orgPath, folderBrowserDialog.SelectedPath))
            {
                RemoveCreatedDirectories(orgPath);
            }
        }

        /// <summary>
        /// Deletes strPath if it holds no files or subfolders, then walks up the parents through
        /// CPath.LopOffLastItem. It deletes each parent that has become empty and stops at the
        /// first one that still has content. Example: if C:\A\B\C was created and A held nothing
        /// else, the call deletes C, then B, then A, and stops once it reaches a folder with other
        /// entries.
        /// </summary>
        private void RemoveCreatedDirectories(string  strPath)
        {
            if(System.IO.Directory.Exists( strPath ) &&
                0 == System.IO.Directory.GetDirectories( strPath ).GetLength(0) && 
                0 ==System.IO.Directory.GetFiles( strPath).GetLength(0))
            {
                System.IO.Directory.Delete( strPath, false );
                bool bDelete = true;
                while(bDelete && !string.IsNullOrEmpty(strPath))
                {
                    strPath = CPath.LopOffLastItem(strPath);
                    // A parent that does not exist neither deletes nor stops the walk; the loop
                    // just lops off another item, until none is left.
                    if(System.IO.Directory.Exists( strPath ))
                    {
                        if(
                            0 == System.IO.Directory.GetDirectories( strPath ).GetLength(0) && 
                            0 == System.IO.Directory.GetFiles( strPath).GetLength(0))
                        {
                            System.IO.Directory.Delete( strPath, false );
                        }else
                        {
                            bDelete = false;
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Updates the IUIController object PreferredLanguage to match whichever 
        /// language is selected in InstallPreview_ComboBoxPreferredLanguage
        /// </summary>
        private  void InstallPreview_ComboBoxPreferredLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the selected display name to the code string that SetLanguage takes. The
            // comparison is exact and case-sensitive, so each name must match its _languageList
            // entry character for character. A null selection or a name without a branch leaves
            // the language unchanged, but UpdateStrings still runs.
            if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "English"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1033");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Deutsch"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1031");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Français"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1036");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Español"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1034");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Português (Brasil)"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1046");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Português (Padrão)"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("2070");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Italiano"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1040");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "日本語"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1041");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "简体中文"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("2052");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "繁體中文"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1028");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Bahasa Indonesia"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1057");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Magyar"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1038");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Čeština"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1029");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Русский"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1049");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Nederlands"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1043");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Polski"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1045");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "한국어"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1042");
            }
            else if(0==string.Compare((string)InstallPreview_ComboBoxPreferredLanguage.SelectedItem, "Türkçe"))
            {
                _iEventPublisher.GenericEventPublisher.SetLanguage("1055");
            }
            UpdateStrings();
        }
        /// <summary>
        /// The names the combo offers, each paired with a code in the SelectedIndexChanged handler;
        /// a new language needs an entry here and a matching branch there. The combo is Sorted, so
        /// it does not show this order.
        /// </summary>
        static string[] _languageList = {
                                            "Bahasa Indonesia",
                                            "Čeština",
                                            "Deutsch",
                                            "English",
                                            "Español",
                                            "Français",
                                            "Italiano",
                                            "Magyar",
                                            "Nederlands",
                                            "Polski",
                                            "Português (Brasil)",
                                            "Português (Padrão)",
                                            "Русский",
                                            "Türkçe",
                                            "简体中文",
                                            "繁體中文",
                                            "日本語",
                                            "한국어"

                                        };

        /// <summary>
        /// Adds each name once; the Load handler is its only caller, so entries are not duplicated.
        /// </summary>
        private void PopulateLanguageCombo()
        {
            foreach(string strItem in _languageList)
            {
                InstallPreview_ComboBoxPreferredLanguage.Items.Add(strItem);
            }
        }
        /// <summary>
        /// Insures that the InstallPreview_ComboBoxPreferredLanguage has the right
        /// language selected.
        /// </summary>
        private void SelectDefaultLanguageCombo()
        {
            // Works only if GetLanguageFullName returns a name spelled exactly as in
            // _languageList.
            InstallPreview_ComboBoxPreferredLanguage.SelectedItem = _iEventPublisher.GenericEventPublisher.GetLanguageFullName();
        }

        
        /// <summary>
        /// Stores the tick as "1" or "0", the same strings the Load handler reads back.
        /// </summary>
        private void InstallPreview_CheckBoxShortcut_CheckedChanged(object sender, EventArgs e)
        {
            if(true == InstallPreview_CheckBoxShortcut.Checked)
            {
                _iEventPublisher.GenericEventPublisher.ADD_DESKTOP_SHORTCUT = "1";
            }else{
                _iEventPublisher.GenericEventPublisher.ADD_DESKTOP_SHORTCUT = "0";
            }
        }
        /// <summary>
        /// Checks a candidate folder in order: it must start with a fixed drive name, contain none
        /// of the listed characters, lie outside the windir folder, and be accepted by
        /// IsValidUserFolder. Each later check runs only while ValidPath is still true, so the
        /// first failure shows its one localized message box and ends the chain.
        /// </summary>
        private bool ValidatePath(string path)
        {


            bool ValidPath=false;
            // The checks below work on this trimmed copy; the caller stores its own untrimmed
            // string if the path passes.
            path = CPath.TrimIllegalSpacesFromFolderNamesInPath(path);
            // This method returns an array of strings that hold the drive letters
            // of the logical fixed drives.
            string []LogicalFixedDrives = GetListOfFixedDrives();

            // Check for invalid drive entries
            foreach(string Item in LogicalFixedDrives)
            {
                // GetListOfFixedDrives leaves unused slots null, so the first null marks the end
                // of the real drive names.
                if(null== Item)
                {
                    break;
                }
                else if(path.StartsWith(Item) || path.StartsWith(Item.ToLower()))
                {
                    ValidPath = true;
                    break;
                }
            }
            if(true==ValidPath)
            {
                // A valid drive exists in the path but are there special characters
                // '/' is refused only where it is not the folder separator itself.
                if(-1 != path.Replace(System.IO.Path.DirectorySeparatorChar, '\\').IndexOfAny(new char[]{'/',';','*','?','\"','<','>','|'}))
                {
                    string strProblemMessage = _locRm.GetString("IDS_INVALID_CHARS", _ci);
                    MessageBox.Show(strProblemMessage, _productDisplayName);
                    ValidPath=false;
                }
            }else
            {
                // Lists the accepted drives one per line for the message; drives C: and D: give
                // "C:\nD:", which fills the format item of the resource string.
                string strValidDrives="";
                foreach(string Item in LogicalFixedDrives)
                {
                    if(null== Item)
                    {
                        break;
                    }else
                    {
                        if("" == strValidDrives)
                        {
                            strValidDrives = Item;
                        }else
                        {
                            strValidDrives = strValidDrives + "\n" + Item;
                        }
                    }
                }
                
                string strProblemMessage = string.Format(_locRm.GetString("IDS_INVALID_DRIVE", _ci),strValidDrives);
                
                MessageBox.Show(strProblemMessage, _productDisplayName);
            }
            if(true==ValidPath)
            {
                string strWinDir = System.Environment.GetEnvironmentVariable("windir");
                // Lower-casing both sides makes the test case-insensitive. Because it is a plain
                // prefix test, it refuses the windir folder, everything below it, and any sibling
                // whose name begins with the same characters. Without a windir (Mono) nothing is refused.
                if( null != strWinDir && path.ToLower().StartsWith(strWinDir.ToLower()))
                {
                    string strProblemMessage = string.Format(_locRm.GetString("IDS_INSTALL_WINDIR", _ci),new string [] {});
                    MessageBox.Show(strProblemMessage, _productDisplayName);
                    ValidPath=false;
                }
            }

            // Reached only after the drive, character and windir checks have passed.
            if(true==ValidPath && false == IsValidUserFolder(path))
            {
                string strProblemMessage = string.Format(_locRm.GetString("IDS_INSTALL_INVALIDUSERPROFILE", _ci),new string [] {});
                MessageBox.Show(strProblemMessage, _productDisplayName);
                ValidPath=false;
            }


            return ValidPath;
        }

        /// <summary>
        /// Queries WMI for Win32_LogicalDisk entries with DriveType 3 (local fixed disks) and
        /// stores each Name in a 10-slot array, in the order returned. Slots after the last drive
        /// stay null, which is how ValidatePath finds the end of the list.
        /// </summary>
        public string[] GetListOfFixedDrives()
        {
            // Create an array of size 10 and initialize all the variables to null
            string [] LogicalFixedDrives = new string[10];
            int Count = 0;

            try
            {
            // Create a query that specifies that the type of drive we're after is a local drive
            SelectQuery LocalFixedDrives  = new SelectQuery("select name from win32_logicaldisk where drivetype=3");

            // Create a management searching object to search locally on the sytem
            ManagementObjectSearcher searchFixedDrives   = new ManagementObjectSearcher(LocalFixedDrives);

            // foreach loop to save off the returned objects 
                foreach (ManagementObject drive in searchFixedDrives.Get())
                {
                    LogicalFixedDrives[Count] = drive["name"].ToString();
                    Count++;
                }
            }
            catch (NotImplementedException)
            {
                // No WMI (Mono): the fixed drives come from the file system instead.
                foreach (System.IO.DriveInfo drive in System.IO.DriveInfo.GetDrives())
                {
                    if (drive.DriveType == System.IO.DriveType.Fixed && Count < LogicalFixedDrives.Length)
                    {
                        LogicalFixedDrives[Count++] = drive.Name;
                    }
                }
            }

            // return an array of strings with local fixed drive(s) in it
            return LogicalFixedDrives;

        }
        private bool IsValidUserFolder(string strPath)
        {
            string strUserProfile = CPath.GetPathAsFile(_iEventPublisher.GenericEventPublisher.USERPROFILE);
            string strLogonUser = _iEventPublisher.GenericEventPublisher.LogonUser;
            string strAllUserProfile = CPath.GetPathAsFile(_iEventPublisher.GenericEventPublisher.ALLUSERSPROFILE);

            string strProfileBase= strUserProfile.Replace(strLogonUser,"");
            strProfileBase = CPath.GetPathAsFile(strProfileBase);

            // Every side is lower-cased, so all four tests ignore case; the second test lets the
            // profile root itself pass.
            if(strPath.ToLower().StartsWith(strProfileBase.ToLower()) &&  // starts with <userprofileroot>
                CPath.GetPathAsFile(strPath.ToLower()) != strProfileBase.ToLower()     &&  //strPath != <userprofileroot>
                !strPath.ToLower().StartsWith(strUserProfile.ToLower())     &&
                !strPath.ToLower().StartsWith(strAllUserProfile.ToLower()))// starts with neither <userprofile> nor <allusersprofile>
            {
                return false;
            }
            return true;
		}
	}

    #endregion
}
