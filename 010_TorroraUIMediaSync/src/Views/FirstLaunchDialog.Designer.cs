using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.MediaSync.Resources;

namespace Torrora.UI.MediaSync.Views
{
	partial class FirstLaunchDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			_tblOuter = new TableLayoutPanel();
			_tblHeading = new TableLayoutPanel();
			_picMediaSyncLogo = new PictureBox();
			_lblWelcomeSummary = new Label();
			_tblInner = new TableLayoutPanel();
			_tblButtons = new TableLayoutPanel();
			_btnOK = new Button();
			_lblConfigureSettings = new Label();
			_tblSeparator2 = new TableLayoutPanel();
			_picSeparator2 = new PictureBox();
			_tblMusic = new TableLayoutPanel();
			_tblMusicHeading = new TableLayoutPanel();
			_lblMusicHeading = new Label();
			_tblSeparator1 = new TableLayoutPanel();
			_picSeparator = new PictureBox();
			_tblMusicSourceOuter = new TableLayoutPanel();
			_picMusicIcon = new PictureBox();
			_lblPreferredMusicLibrary = new Label();
			_tblMusicSourceOptions = new TableLayoutPanel();
			_optITunes = new RadioButton();
			_optWMP = new RadioButton();
			_tblReservedSpaceOuter = new TableLayoutPanel();
			_tblReservedSpaceHeading = new TableLayoutPanel();
			_tblSeparator = new TableLayoutPanel();
			_picSeparator1 = new PictureBox();
			_lblReservedMemoryHeading = new Label();
			_lblReservedSpaceDescription = new Label();
			_tblReservedSpaceSlider = new TableLayoutPanel();
			_lblMinReservedSpace = new Label();
			_lblMaxReservedSpace = new Label();
			_trkReservedSpace = new TrackBar();
			_tblReservedSpaceValues = new TableLayoutPanel();
			_lblReservedSpaceLegend = new Label();
			_lblReservedSpaceValue = new Label();
			_tblDeviceDriveOptions = new TableLayoutPanel();
			_lblDeviceName = new Label();
			_lblDriveChooser = new Label();
			_cboDrives = new ComboBox();
			_txtDeviceName = new TextBox();
			_tblOuter.SuspendLayout();
			_tblHeading.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_picMediaSyncLogo)).BeginInit();
			_tblInner.SuspendLayout();
			_tblButtons.SuspendLayout();
			_tblSeparator2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_picSeparator2)).BeginInit();
			_tblMusic.SuspendLayout();
			_tblMusicHeading.SuspendLayout();
			_tblSeparator1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_picSeparator)).BeginInit();
			_tblMusicSourceOuter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_picMusicIcon)).BeginInit();
			_tblMusicSourceOptions.SuspendLayout();
			_tblReservedSpaceOuter.SuspendLayout();
			_tblReservedSpaceHeading.SuspendLayout();
			_tblSeparator.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_picSeparator1)).BeginInit();
			_tblReservedSpaceSlider.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_trkReservedSpace)).BeginInit();
			_tblReservedSpaceValues.SuspendLayout();
			_tblDeviceDriveOptions.SuspendLayout();
			SuspendLayout();
			// 
			// _tblOuter
			// 
			_tblOuter.AutoSize = true;
			_tblOuter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblOuter.ColumnCount = 1;
			_tblOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tblOuter.Controls.Add(_tblHeading, 0, 0);
			_tblOuter.Controls.Add(_tblInner, 0, 1);
			_tblOuter.Dock = DockStyle.Fill;
			_tblOuter.Location = new Point(0, 0);
			_tblOuter.Margin = new Padding(0);
			_tblOuter.Name = "_tblOuter";
			_tblOuter.RowCount = 2;
			_tblOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 98F));
			_tblOuter.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			_tblOuter.Size = new Size(759, 746);
			_tblOuter.TabIndex = 0;
			// 
			// _tblHeading
			// 
			_tblHeading.AutoSize = true;
			_tblHeading.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblHeading.BackColor = Color.Black;
			_tblHeading.ColumnCount = 1;
			_tblHeading.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tblHeading.Controls.Add(_picMediaSyncLogo, 0, 0);
			_tblHeading.Controls.Add(_lblWelcomeSummary, 0, 1);
			_tblHeading.Dock = DockStyle.Fill;
			_tblHeading.Location = new Point(0, 0);
			_tblHeading.Margin = new Padding(0);
			_tblHeading.Name = "_tblHeading";
			_tblHeading.Padding = new Padding(19, 0, 0, 0);
			_tblHeading.RowCount = 2;
			_tblHeading.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			_tblHeading.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			_tblHeading.Size = new Size(759, 98);
			_tblHeading.TabIndex = 0;
			// 
			// _picMediaSyncLogo
			// 
			_picMediaSyncLogo.Anchor = AnchorStyles.Left;
			_picMediaSyncLogo.Image = Properties.Resources.BBMSwelcome;
			_picMediaSyncLogo.Location = new Point(19, 12);
			_picMediaSyncLogo.Margin = new Padding(0, 4, 0, 4);
			_picMediaSyncLogo.Name = "_picMediaSyncLogo";
			_picMediaSyncLogo.Size = new Size(246, 24);
			_picMediaSyncLogo.SizeMode = PictureBoxSizeMode.AutoSize;
			_picMediaSyncLogo.TabIndex = 0;
			_picMediaSyncLogo.TabStop = false;
			// 
			// _lblWelcomeSummary
			// 
			_lblWelcomeSummary.AutoSize = true;
			_lblWelcomeSummary.ForeColor = SystemColors.ActiveCaptionText;
			_lblWelcomeSummary.Location = new Point(19, 53);
			_lblWelcomeSummary.Margin = new Padding(0, 4, 0, 0);
			_lblWelcomeSummary.MaximumSize = new Size(600, 0);
			_lblWelcomeSummary.Name = "_lblWelcomeSummary";
			_lblWelcomeSummary.Size = new Size(580, 36);
			_lblWelcomeSummary.TabIndex = 1;
			_lblWelcomeSummary.Text = "Sync music and picture libraries between your PC and your BlackBerry smartphone with BlackBerry Media Sync.";
			// 
			// _tblInner
			// 
			_tblInner.AutoSize = true;
			_tblInner.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblInner.ColumnCount = 1;
			_tblInner.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tblInner.Controls.Add(_tblButtons, 0, 6);
			_tblInner.Controls.Add(_lblConfigureSettings, 0, 0);
			_tblInner.Controls.Add(_tblSeparator2, 0, 5);
			_tblInner.Controls.Add(_tblMusic, 0, 4);
			_tblInner.Controls.Add(_tblReservedSpaceOuter, 0, 3);
			_tblInner.Controls.Add(_tblDeviceDriveOptions, 0, 1);
			_tblInner.Dock = DockStyle.Fill;
			_tblInner.Location = new Point(19, 115);
			_tblInner.Margin = new Padding(19, 17, 19, 14);
			_tblInner.Name = "_tblInner";
			_tblInner.RowCount = 7;
			_tblInner.RowStyles.Add(new RowStyle());
			_tblInner.RowStyles.Add(new RowStyle());
			_tblInner.RowStyles.Add(new RowStyle());
			_tblInner.RowStyles.Add(new RowStyle());
			_tblInner.RowStyles.Add(new RowStyle());
			_tblInner.RowStyles.Add(new RowStyle());
			_tblInner.RowStyles.Add(new RowStyle());
			_tblInner.Size = new Size(721, 617);
			_tblInner.TabIndex = 1;
			// 
			// _tblButtons
			// 
			_tblButtons.AutoSize = true;
			_tblButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblButtons.ColumnCount = 3;
			_tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tblButtons.ColumnStyles.Add(new ColumnStyle());
			_tblButtons.ColumnStyles.Add(new ColumnStyle());
			_tblButtons.Controls.Add(_btnOK, 1, 0);
			_tblButtons.Dock = DockStyle.Fill;
			_tblButtons.Location = new Point(0, 445);
			_tblButtons.Margin = new Padding(0);
			_tblButtons.Name = "_tblButtons";
			_tblButtons.RowCount = 1;
			_tblButtons.RowStyles.Add(new RowStyle());
			_tblButtons.Size = new Size(721, 172);
			_tblButtons.TabIndex = 5;
			// 
			// _btnOK
			// 
			_btnOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			_btnOK.AutoSize = true;
			_btnOK.Location = new Point(578, 138);
			_btnOK.Margin = new Padding(0);
			_btnOK.Name = "_btnOK";
			_btnOK.Size = new Size(143, 34);
			_btnOK.TabIndex = 0;
			_btnOK.Text = "&OK";
			_btnOK.UseVisualStyleBackColor = true;
			// 
			// _lblConfigureSettings
			// 
			_lblConfigureSettings.Anchor = AnchorStyles.Left;
			_lblConfigureSettings.AutoSize = true;
			_lblConfigureSettings.Location = new Point(0, 0);
			_lblConfigureSettings.Margin = new Padding(0, 0, 0, 22);
			_lblConfigureSettings.Name = "_lblConfigureSettings";
			_lblConfigureSettings.Size = new Size(125, 18);
			_lblConfigureSettings.TabIndex = 2;
			_lblConfigureSettings.Text = "Configure Settings";
			// 
			// _tblSeparator2
			// 
			_tblSeparator2.AutoSize = true;
			_tblSeparator2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblSeparator2.ColumnCount = 1;
			_tblSeparator2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tblSeparator2.Controls.Add(_picSeparator2, 0, 1);
			_tblSeparator2.Dock = DockStyle.Fill;
			_tblSeparator2.Location = new Point(0, 430);
			_tblSeparator2.Margin = new Padding(0, 14, 0, 14);
			_tblSeparator2.Name = "_tblSeparator2";
			_tblSeparator2.RowCount = 3;
			_tblSeparator2.RowStyles.Add(new RowStyle());
			_tblSeparator2.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
			_tblSeparator2.RowStyles.Add(new RowStyle());
			_tblSeparator2.Size = new Size(721, 1);
			_tblSeparator2.TabIndex = 4;
			// 
			// _picSeparator2
			// 
			_picSeparator2.Dock = DockStyle.Fill;
			_picSeparator2.Image = Properties.Resources.horizontalgrayline;
			_picSeparator2.Location = new Point(0, 0);
			_picSeparator2.Margin = new Padding(0);
			_picSeparator2.Name = "_picSeparator2";
			_picSeparator2.Size = new Size(721, 1);
			_picSeparator2.SizeMode = PictureBoxSizeMode.StretchImage;
			_picSeparator2.TabIndex = 0;
			_picSeparator2.TabStop = false;
			// 
			// _tblMusic
			// 
			_tblMusic.AutoSize = true;
			_tblMusic.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblMusic.ColumnCount = 1;
			_tblMusic.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tblMusic.Controls.Add(_tblMusicHeading, 0, 0);
			_tblMusic.Controls.Add(_tblMusicSourceOuter, 0, 1);
			_tblMusic.Dock = DockStyle.Fill;
			_tblMusic.Location = new Point(0, 312);
			_tblMusic.Margin = new Padding(0, 22, 0, 0);
			_tblMusic.Name = "_tblMusic";
			_tblMusic.RowCount = 2;
			_tblMusic.RowStyles.Add(new RowStyle());
			_tblMusic.RowStyles.Add(new RowStyle());
			_tblMusic.Size = new Size(721, 104);
			_tblMusic.TabIndex = 3;
			// 
			// _tblMusicHeading
			// 
			_tblMusicHeading.AutoSize = true;
			_tblMusicHeading.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblMusicHeading.ColumnCount = 2;
			_tblMusicHeading.ColumnStyles.Add(new ColumnStyle());
			_tblMusicHeading.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tblMusicHeading.Controls.Add(_lblMusicHeading, 0, 0);
			_tblMusicHeading.Controls.Add(_tblSeparator1, 1, 0);
			_tblMusicHeading.Dock = DockStyle.Fill;
			_tblMusicHeading.Location = new Point(0, 0);
			_tblMusicHeading.Margin = new Padding(0, 0, 0, 22);
			_tblMusicHeading.Name = "_tblMusicHeading";
			_tblMusicHeading.RowCount = 1;
			_tblMusicHeading.RowStyles.Add(new RowStyle());
			_tblMusicHeading.Size = new Size(721, 18);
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
			// _tblSeparator1
			// 
			_tblSeparator1.AutoSize = true;
			_tblSeparator1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblSeparator1.ColumnCount = 1;
			_tblSeparator1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tblSeparator1.Controls.Add(_picSeparator, 0, 1);
			_tblSeparator1.Dock = DockStyle.Fill;
			_tblSeparator1.Location = new Point(48, 0);
			_tblSeparator1.Margin = new Padding(0);
			_tblSeparator1.Name = "_tblSeparator1";
			_tblSeparator1.RowCount = 3;
			_tblSeparator1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			_tblSeparator1.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
			_tblSeparator1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			_tblSeparator1.Size = new Size(673, 18);
			_tblSeparator1.TabIndex = 1;
			// 
			// _picSeparator
			// 
			_picSeparator.Dock = DockStyle.Fill;
			_picSeparator.Image = Properties.Resources.horizontalgrayline;
			_picSeparator.Location = new Point(0, 8);
			_picSeparator.Margin = new Padding(0);
			_picSeparator.Name = "_picSeparator";
			_picSeparator.Size = new Size(673, 1);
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
			_tblMusicSourceOuter.Size = new Size(721, 64);
			_tblMusicSourceOuter.TabIndex = 1;
			// 
			// _picMusicIcon
			// 
			_picMusicIcon.Image = Properties.Resources.MediaSync_music_32x32;
			_picMusicIcon.Location = new Point(3, 2);
			_picMusicIcon.Margin = new Padding(3, 2, 11, 2);
			_picMusicIcon.Name = "_picMusicIcon";
			_picMusicIcon.Size = new Size(33, 28);
			_picMusicIcon.SizeMode = PictureBoxSizeMode.AutoSize;
			_picMusicIcon.TabIndex = 0;
			_picMusicIcon.TabStop = false;
			// 
			// _lblPreferredMusicLibrary
			// 
			_lblPreferredMusicLibrary.AutoSize = true;
			_lblPreferredMusicLibrary.Location = new Point(50, 0);
			_lblPreferredMusicLibrary.Margin = new Padding(3, 0, 4, 0);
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
			_tblMusicSourceOptions.Location = new Point(212, 0);
			_tblMusicSourceOptions.Margin = new Padding(0);
			_tblMusicSourceOptions.Name = "_tblMusicSourceOptions";
			_tblMusicSourceOptions.RowCount = 2;
			_tblMusicSourceOptions.RowStyles.Add(new RowStyle());
			_tblMusicSourceOptions.RowStyles.Add(new RowStyle());
			_tblMusicSourceOptions.Size = new Size(509, 64);
			_tblMusicSourceOptions.TabIndex = 2;
			// 
			// _optITunes
			// 
			_optITunes.AutoSize = true;
			_optITunes.Location = new Point(3, 2);
			_optITunes.Margin = new Padding(3, 2, 3, 9);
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
			_optWMP.Location = new Point(3, 33);
			_optWMP.Margin = new Padding(3, 0, 3, 9);
			_optWMP.Name = "_optWMP";
			_optWMP.Size = new Size(170, 22);
			_optWMP.TabIndex = 0;
			_optWMP.TabStop = true;
			_optWMP.Text = "Windows Media Player";
			_optWMP.UseVisualStyleBackColor = true;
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
			_tblReservedSpaceOuter.Location = new Point(0, 119);
			_tblReservedSpaceOuter.Margin = new Padding(0, 22, 0, 0);
			_tblReservedSpaceOuter.Name = "_tblReservedSpaceOuter";
			_tblReservedSpaceOuter.RowCount = 4;
			_tblReservedSpaceOuter.RowStyles.Add(new RowStyle());
			_tblReservedSpaceOuter.RowStyles.Add(new RowStyle());
			_tblReservedSpaceOuter.RowStyles.Add(new RowStyle());
			_tblReservedSpaceOuter.RowStyles.Add(new RowStyle());
			_tblReservedSpaceOuter.Size = new Size(721, 171);
			_tblReservedSpaceOuter.TabIndex = 2;
			// 
			// _tblReservedSpaceHeading
			// 
			_tblReservedSpaceHeading.AutoSize = true;
			_tblReservedSpaceHeading.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblReservedSpaceHeading.ColumnCount = 2;
			_tblReservedSpaceHeading.ColumnStyles.Add(new ColumnStyle());
			_tblReservedSpaceHeading.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tblReservedSpaceHeading.Controls.Add(_tblSeparator, 1, 0);
			_tblReservedSpaceHeading.Controls.Add(_lblReservedMemoryHeading, 0, 0);
			_tblReservedSpaceHeading.Dock = DockStyle.Fill;
			_tblReservedSpaceHeading.Location = new Point(0, 0);
			_tblReservedSpaceHeading.Margin = new Padding(0, 0, 0, 22);
			_tblReservedSpaceHeading.Name = "_tblReservedSpaceHeading";
			_tblReservedSpaceHeading.RowCount = 1;
			_tblReservedSpaceHeading.RowStyles.Add(new RowStyle());
			_tblReservedSpaceHeading.Size = new Size(721, 18);
			_tblReservedSpaceHeading.TabIndex = 0;
			// 
			// _tblSeparator
			// 
			_tblSeparator.AutoSize = true;
			_tblSeparator.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblSeparator.ColumnCount = 1;
			_tblSeparator.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_tblSeparator.Controls.Add(_picSeparator1, 0, 1);
			_tblSeparator.Dock = DockStyle.Fill;
			_tblSeparator.Location = new Point(132, 0);
			_tblSeparator.Margin = new Padding(0);
			_tblSeparator.Name = "_tblSeparator";
			_tblSeparator.RowCount = 3;
			_tblSeparator.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			_tblSeparator.RowStyles.Add(new RowStyle(SizeType.Absolute, 1F));
			_tblSeparator.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			_tblSeparator.Size = new Size(589, 18);
			_tblSeparator.TabIndex = 2;
			// 
			// _picSeparator1
			// 
			_picSeparator1.Dock = DockStyle.Fill;
			_picSeparator1.Image = Properties.Resources.horizontalgrayline;
			_picSeparator1.Location = new Point(0, 8);
			_picSeparator1.Margin = new Padding(0);
			_picSeparator1.Name = "_picSeparator1";
			_picSeparator1.Size = new Size(589, 1);
			_picSeparator1.SizeMode = PictureBoxSizeMode.StretchImage;
			_picSeparator1.TabIndex = 0;
			_picSeparator1.TabStop = false;
			// 
			// _lblReservedMemoryHeading
			// 
			_lblReservedMemoryHeading.Anchor = AnchorStyles.Left;
			_lblReservedMemoryHeading.AutoSize = true;
			_lblReservedMemoryHeading.Location = new Point(0, 0);
			_lblReservedMemoryHeading.Margin = new Padding(0, 0, 4, 0);
			_lblReservedMemoryHeading.Name = "_lblReservedMemoryHeading";
			_lblReservedMemoryHeading.Size = new Size(128, 18);
			_lblReservedMemoryHeading.TabIndex = 0;
			_lblReservedMemoryHeading.Text = "Reserved Memory";
			// 
			// _lblReservedSpaceDescription
			// 
			_lblReservedSpaceDescription.AutoSize = true;
			_lblReservedSpaceDescription.Location = new Point(0, 40);
			_lblReservedSpaceDescription.Margin = new Padding(0, 0, 3, 0);
			_lblReservedSpaceDescription.Name = "_lblReservedSpaceDescription";
			_lblReservedSpaceDescription.Size = new Size(486, 36);
			_lblReservedSpaceDescription.TabIndex = 1;
			_lblReservedSpaceDescription.Text = "If you would like Media Sync to always keep some memory free on your \r\nBlackBerry" +
    " after syncing, set the amount below:";
			// 
			// _tblReservedSpaceSlider
			// 
			_tblReservedSpaceSlider.AutoSize = true;
			_tblReservedSpaceSlider.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblReservedSpaceSlider.ColumnCount = 3;
			_tblReservedSpaceSlider.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
			_tblReservedSpaceSlider.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
			_tblReservedSpaceSlider.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
			_tblReservedSpaceSlider.Controls.Add(_lblMinReservedSpace, 0, 0);
			_tblReservedSpaceSlider.Controls.Add(_lblMaxReservedSpace, 2, 0);
			_tblReservedSpaceSlider.Controls.Add(_trkReservedSpace, 1, 0);
			_tblReservedSpaceSlider.Controls.Add(_tblReservedSpaceValues, 1, 1);
			_tblReservedSpaceSlider.Dock = DockStyle.Fill;
			_tblReservedSpaceSlider.Location = new Point(0, 96);
			_tblReservedSpaceSlider.Margin = new Padding(0, 20, 0, 0);
			_tblReservedSpaceSlider.Name = "_tblReservedSpaceSlider";
			_tblReservedSpaceSlider.RowCount = 2;
			_tblReservedSpaceSlider.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			_tblReservedSpaceSlider.RowStyles.Add(new RowStyle());
			_tblReservedSpaceSlider.Size = new Size(721, 75);
			_tblReservedSpaceSlider.TabIndex = 2;
			// 
			// _lblMinReservedSpace
			// 
			_lblMinReservedSpace.Anchor = AnchorStyles.Right;
			_lblMinReservedSpace.AutoSize = true;
			_lblMinReservedSpace.Location = new Point(89, 19);
			_lblMinReservedSpace.Name = "_lblMinReservedSpace";
			_lblMinReservedSpace.Size = new Size(16, 18);
			_lblMinReservedSpace.TabIndex = 0;
			_lblMinReservedSpace.Text = "0";
			// 
			// _lblMaxReservedSpace
			// 
			_lblMaxReservedSpace.Anchor = AnchorStyles.Left;
			_lblMaxReservedSpace.AutoSize = true;
			_lblMaxReservedSpace.Location = new Point(615, 19);
			_lblMaxReservedSpace.Name = "_lblMaxReservedSpace";
			_lblMaxReservedSpace.Size = new Size(48, 18);
			_lblMaxReservedSpace.TabIndex = 0;
			_lblMaxReservedSpace.Text = "16 GB";
			// 
			// _trkReservedSpace
			// 
			_trkReservedSpace.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			_trkReservedSpace.LargeChange = 2;
			_trkReservedSpace.Location = new Point(111, 2);
			_trkReservedSpace.Margin = new Padding(3, 2, 3, 2);
			_trkReservedSpace.Maximum = 20;
			_trkReservedSpace.Name = "_trkReservedSpace";
			_trkReservedSpace.Size = new Size(498, 53);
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
			_tblReservedSpaceValues.Dock = DockStyle.Fill;
			_tblReservedSpaceValues.Location = new Point(108, 57);
			_tblReservedSpaceValues.Margin = new Padding(0);
			_tblReservedSpaceValues.Name = "_tblReservedSpaceValues";
			_tblReservedSpaceValues.RowCount = 1;
			_tblReservedSpaceValues.RowStyles.Add(new RowStyle());
			_tblReservedSpaceValues.Size = new Size(504, 18);
			_tblReservedSpaceValues.TabIndex = 2;
			// 
			// _lblReservedSpaceLegend
			// 
			_lblReservedSpaceLegend.Anchor = AnchorStyles.Right;
			_lblReservedSpaceLegend.AutoSize = true;
			_lblReservedSpaceLegend.Location = new Point(381, 0);
			_lblReservedSpaceLegend.Name = "_lblReservedSpaceLegend";
			_lblReservedSpaceLegend.Size = new Size(74, 18);
			_lblReservedSpaceLegend.TabIndex = 0;
			_lblReservedSpaceLegend.Text = "Reserved:";
			// 
			// _lblReservedSpaceValue
			// 
			_lblReservedSpaceValue.Anchor = AnchorStyles.Left;
			_lblReservedSpaceValue.AutoSize = true;
			_lblReservedSpaceValue.Location = new Point(461, 0);
			_lblReservedSpaceValue.Name = "_lblReservedSpaceValue";
			_lblReservedSpaceValue.Size = new Size(40, 18);
			_lblReservedSpaceValue.TabIndex = 0;
			_lblReservedSpaceValue.Text = "8 GB";
			// 
			// _tblDeviceDriveOptions
			// 
			_tblDeviceDriveOptions.AutoSize = true;
			_tblDeviceDriveOptions.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			_tblDeviceDriveOptions.ColumnCount = 2;
			_tblDeviceDriveOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34.01487F));
			_tblDeviceDriveOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65.98513F));
			_tblDeviceDriveOptions.Controls.Add(_lblDeviceName, 0, 0);
			_tblDeviceDriveOptions.Controls.Add(_lblDriveChooser, 0, 1);
			_tblDeviceDriveOptions.Controls.Add(_cboDrives, 1, 1);
			_tblDeviceDriveOptions.Controls.Add(_txtDeviceName, 1, 0);
			_tblDeviceDriveOptions.Dock = DockStyle.Fill;
			_tblDeviceDriveOptions.Location = new Point(0, 40);
			_tblDeviceDriveOptions.Margin = new Padding(0);
			_tblDeviceDriveOptions.Name = "_tblDeviceDriveOptions";
			_tblDeviceDriveOptions.RowCount = 2;
			_tblDeviceDriveOptions.RowStyles.Add(new RowStyle());
			_tblDeviceDriveOptions.RowStyles.Add(new RowStyle());
			_tblDeviceDriveOptions.Size = new Size(721, 57);
			_tblDeviceDriveOptions.TabIndex = 1;
			// 
			// _lblDeviceName
			// 
			_lblDeviceName.Anchor = AnchorStyles.Left;
			_lblDeviceName.AutoSize = true;
			_lblDeviceName.Location = new Point(0, 3);
			_lblDeviceName.Margin = new Padding(0, 0, 3, 5);
			_lblDeviceName.Name = "_lblDeviceName";
			_lblDeviceName.Size = new Size(134, 18);
			_lblDeviceName.TabIndex = 0;
			_lblDeviceName.Text = "Smartphone name:";
			// 
			// _lblDriveChooser
			// 
			_lblDriveChooser.Anchor = AnchorStyles.Left;
			_lblDriveChooser.AutoSize = true;
			_lblDriveChooser.Location = new Point(0, 34);
			_lblDriveChooser.Margin = new Padding(0, 0, 3, 0);
			_lblDriveChooser.Name = "_lblDriveChooser";
			_lblDriveChooser.Size = new Size(112, 18);
			_lblDriveChooser.TabIndex = 0;
			_lblDriveChooser.Text = "Store media on:";
			// 
			// _cboDrives
			// 
			_cboDrives.DropDownStyle = ComboBoxStyle.DropDownList;
			_cboDrives.FormattingEnabled = true;
			_cboDrives.Location = new Point(248, 31);
			_cboDrives.Margin = new Padding(3, 2, 3, 2);
			_cboDrives.Name = "_cboDrives";
			_cboDrives.Size = new Size(399, 24);
			_cboDrives.TabIndex = 2;
			// 
			// _txtDeviceName
			// 
			_txtDeviceName.Location = new Point(248, 2);
			_txtDeviceName.Margin = new Padding(3, 2, 3, 5);
			_txtDeviceName.Name = "_txtDeviceName";
			_txtDeviceName.Size = new Size(399, 22);
			_txtDeviceName.TabIndex = 3;
			// 
			// FirstLaunchDialog
			// 
			AutoScaleDimensions = new SizeF(8F, 16F);
			AutoScaleMode = AutoScaleMode.Font;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			ClientSize = new Size(759, 746);
			ControlBox = false;
			Controls.Add(_tblOuter);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Margin = new Padding(4, 4, 4, 4);
			Name = "FirstLaunchDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Welcome to BlackBerry Media Sync";
			_tblOuter.ResumeLayout(false);
			_tblOuter.PerformLayout();
			_tblHeading.ResumeLayout(false);
			_tblHeading.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(_picMediaSyncLogo)).EndInit();
			_tblInner.ResumeLayout(false);
			_tblInner.PerformLayout();
			_tblButtons.ResumeLayout(false);
			_tblButtons.PerformLayout();
			_tblSeparator2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_picSeparator2)).EndInit();
			_tblMusic.ResumeLayout(false);
			_tblMusic.PerformLayout();
			_tblMusicHeading.ResumeLayout(false);
			_tblMusicHeading.PerformLayout();
			_tblSeparator1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_picSeparator)).EndInit();
			_tblMusicSourceOuter.ResumeLayout(false);
			_tblMusicSourceOuter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(_picMusicIcon)).EndInit();
			_tblMusicSourceOptions.ResumeLayout(false);
			_tblMusicSourceOptions.PerformLayout();
			_tblReservedSpaceOuter.ResumeLayout(false);
			_tblReservedSpaceOuter.PerformLayout();
			_tblReservedSpaceHeading.ResumeLayout(false);
			_tblReservedSpaceHeading.PerformLayout();
			_tblSeparator.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_picSeparator1)).EndInit();
			_tblReservedSpaceSlider.ResumeLayout(false);
			_tblReservedSpaceSlider.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(_trkReservedSpace)).EndInit();
			_tblReservedSpaceValues.ResumeLayout(false);
			_tblReservedSpaceValues.PerformLayout();
			_tblDeviceDriveOptions.ResumeLayout(false);
			_tblDeviceDriveOptions.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion

		TableLayoutPanel _tblOuter;
		TableLayoutPanel _tblHeading;
		Label _lblConfigureSettings;
		TableLayoutPanel _tblInner;
		TableLayoutPanel _tblDeviceDriveOptions;
		Label _lblDeviceName;
		Label _lblDriveChooser;
		ComboBox _cboDrives;
		TextBox _txtDeviceName;
		TableLayoutPanel _tblReservedSpaceOuter;
		TableLayoutPanel _tblReservedSpaceHeading;
		TableLayoutPanel _tblSeparator;
		PictureBox _picSeparator1;
		Label _lblReservedMemoryHeading;
		Label _lblReservedSpaceDescription;
		TableLayoutPanel _tblReservedSpaceSlider;
		Label _lblMinReservedSpace;
		Label _lblMaxReservedSpace;
		TrackBar _trkReservedSpace;
		TableLayoutPanel _tblReservedSpaceValues;
		Label _lblReservedSpaceLegend;
		Label _lblReservedSpaceValue;
		TableLayoutPanel _tblMusic;
		TableLayoutPanel _tblMusicHeading;
		Label _lblMusicHeading;
		TableLayoutPanel _tblSeparator1;
		PictureBox _picSeparator;
		TableLayoutPanel _tblMusicSourceOuter;
		PictureBox _picMusicIcon;
		Label _lblPreferredMusicLibrary;
		TableLayoutPanel _tblMusicSourceOptions;
		RadioButton _optITunes;
		RadioButton _optWMP;
		TableLayoutPanel _tblSeparator2;
		PictureBox _picSeparator2;
		TableLayoutPanel _tblButtons;
		Button _btnOK;
		PictureBox _picMediaSyncLogo;
		Label _lblWelcomeSummary;
	}
}
