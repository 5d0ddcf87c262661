/*
 * A Windows Forms dialog that turns a color library database (.db file) into a MIF file. The
 * constructor reads two INI files to find the library folder, and Form1_Load shows that folder as
 * the starting database path. cmdConvert_Click checks and normalizes the typed paths, then passes
 * the database folder and base name to CColorFactory to build a color list. It hands that list and
 * the customer details to CMifFactory, which writes the output. Main sets the culture from
 * ATSII.ini before the form is constructed.
 */
using System;
using AlraLio.Localization;
using AlraLio.Utility.IniFile;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Globalization;

namespace Color2Mif
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdConvert;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cmdBrowseDatabase;
		private System.Windows.Forms.Button cmdBrowseMIF;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button cmdDone;
		private System.Windows.Forms.TextBox txtMifFileLocation;
		private System.Windows.Forms.TextBox txtMifFilename;
		private System.Windows.Forms.Label label3;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Install folder read from AlraLio.ini, uppercased and ending in a backslash; used only to
		/// find ATS32.INI.
		/// </summary>
		private string m_ATSLocation;
		private TextBox txtDatabaseFile;
		/// <summary>
		/// LibraryPath from ATS32.INI, uppercased, with a trailing backslash; Form1_Load shows it
		/// as the default database location.
		/// </summary>
		private string m_LibLocation;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			string strSystemRoot = Environment.ExpandEnvironmentVariables("%WinDir%");
			// Reads the ATS32 entry of the Applications section, defaulting to C:\ when it is
			// absent.
			aejw.cIni alraLioIni = new aejw.cIni(string.Format("{0}\\\\AlraLio.ini", strSystemRoot));
			string strPath = alraLioIni.ReadValue("Applications", "ATS32", "C:\\");
			// Uppercasing first lets the Replace below match any casing, e.g. "c:\ats\ats32.exe"
			// becomes "C:\ATS\ATS32.EXE" and then "C:\ATS\".
			strPath = strPath.ToUpper();
			m_ATSLocation = strPath.Replace("ATS32.EXE", "");
			// Indexing the last character throws if the value was exactly the executable name,
			// because the Replace leaves an empty string.
			if(m_ATSLocation[m_ATSLocation.Length-1] != '\\')
				m_ATSLocation += "\\";

			aejw.cIni ini = new aejw.cIni(m_ATSLocation + "ATS32.INI");
			strPath = ini.ReadValue("Options" , "LibraryPath" , "C:\\");

			m_LibLocation = strPath.ToUpper();
			if(m_LibLocation[m_LibLocation.Length-1] != '\\')
				m_LibLocation += "\\";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.cmdConvert = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtDatabaseFile = new System.Windows.Forms.TextBox();
			this.cmdBrowseDatabase = new System.Windows.Forms.Button();
			this.cmdBrowseMIF = new System.Windows.Forms.Button();
			this.txtMifFileLocation = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cmdDone = new System.Windows.Forms.Button();
			this.txtMifFilename = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cmdConvert
			// 
			this.cmdConvert.AccessibleDescription = resources.GetString("cmdConvert.AccessibleDescription");
			this.cmdConvert.AccessibleName = resources.GetString("cmdConvert.AccessibleName");
			this.cmdConvert.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmdConvert.Anchor")));
			this.cmdConvert.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdConvert.BackgroundImage")));
			this.cmdConvert.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmdConvert.Dock")));
			this.cmdConvert.Enabled = ((bool)(resources.GetObject("cmdConvert.Enabled")));
			this.cmdConvert.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cmdConvert.FlatStyle")));
			this.cmdConvert.Font = ((System.Drawing.Font)(resources.GetObject("cmdConvert.Font")));
			this.cmdConvert.Image = ((System.Drawing.Image)(resources.GetObject("cmdConvert.Image")));
			this.cmdConvert.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cmdConvert.ImageAlign")));
			this.cmdConvert.ImageIndex = ((int)(resources.GetObject("cmdConvert.ImageIndex")));
			this.cmdConvert.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmdConvert.ImeMode")));
			this.cmdConvert.Location = ((System.Drawing.Point)(resources.GetObject("cmdConvert.Location")));
			this.cmdConvert.Name = "cmdConvert";
			this.cmdConvert.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmdConvert.RightToLeft")));
			this.cmdConvert.Size = ((System.Drawing.Size)(resources.GetObject("cmdConvert.Size")));
			this.cmdConvert.TabIndex = ((int)(resources.GetObject("cmdConvert.TabIndex")));
			this.cmdConvert.Text = resources.GetString("cmdConvert.Text");
			this.cmdConvert.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cmdConvert.TextAlign")));
			this.cmdConvert.Visible = ((bool)(resources.GetObject("cmdConvert.Visible")));
			this.cmdConvert.Click += new System.EventHandler(this.cmdConvert_Click);
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// txtDatabaseFile
			// 
			this.txtDatabaseFile.AccessibleDescription = resources.GetString("txtDatabaseFile.AccessibleDescription");
			this.txtDatabaseFile.AccessibleName = resources.GetString("txtDatabaseFile.AccessibleName");
			this.txtDatabaseFile.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtDatabaseFile.Anchor")));
			this.txtDatabaseFile.AutoSize = ((bool)(resources.GetObject("txtDatabaseFile.AutoSize")));
			this.txtDatabaseFile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtDatabaseFile.BackgroundImage")));
			this.txtDatabaseFile.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtDatabaseFile.Dock")));
			this.txtDatabaseFile.Enabled = ((bool)(resources.GetObject("txtDatabaseFile.Enabled")));
			this.txtDatabaseFile.Font = ((System.Drawing.Font)(resources.GetObject("txtDatabaseFile.Font")));
			this.txtDatabaseFile.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtDatabaseFile.ImeMode")));
			this.txtDatabaseFile.Location = ((System.Drawing.Point)(resources.GetObject("txtDatabaseFile.Location")));
			this.txtDatabaseFile.MaxLength = ((int)(resources.GetObject("txtDatabaseFile.MaxLength")));
			this.txtDatabaseFile.Multiline = ((bool)(resources.GetObject("txtDatabaseFile.Multiline")));
			this.txtDatabaseFile.Name = "txtDatabaseFile";
			this.txtDatabaseFile.PasswordChar = ((char)(resources.GetObject("txtDatabaseFile.PasswordChar")));
			this.txtDatabaseFile.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtDatabaseFile.RightToLeft")));
			this.txtDatabaseFile.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtDatabaseFile.ScrollBars")));
			this.txtDatabaseFile.Size = ((System.Drawing.Size)(resources.GetObject("txtDatabaseFile.Size")));
			this.txtDatabaseFile.TabIndex = ((int)(resources.GetObject("txtDatabaseFile.TabIndex")));
			this.txtDatabaseFile.Text = resources.GetString("txtDatabaseFile.Text");
			this.txtDatabaseFile.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtDatabaseFile.TextAlign")));
			this.txtDatabaseFile.Visible = ((bool)(resources.GetObject("txtDatabaseFile.Visible")));
			this.txtDatabaseFile.WordWrap = ((bool)(resources.GetObject("txtDatabaseFile.WordWrap")));
			// 
			// cmdBrowseDatabase
			// 
			this.cmdBrowseDatabase.AccessibleDescription = resources.GetString("cmdBrowseDatabase.AccessibleDescription");
			this.cmdBrowseDatabase.AccessibleName = resources.GetString("cmdBrowseDatabase.AccessibleName");
			this.cmdBrowseDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmdBrowseDatabase.Anchor")));
			this.cmdBrowseDatabase.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdBrowseDatabase.BackgroundImage")));
			this.cmdBrowseDatabase.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmdBrowseDatabase.Dock")));
			this.cmdBrowseDatabase.Enabled = ((bool)(resources.GetObject("cmdBrowseDatabase.Enabled")));
			this.cmdBrowseDatabase.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cmdBrowseDatabase.FlatStyle")));
			this.cmdBrowseDatabase.Font = ((System.Drawing.Font)(resources.GetObject("cmdBrowseDatabase.Font")));
			this.cmdBrowseDatabase.Image = ((System.Drawing.Image)(resources.GetObject("cmdBrowseDatabase.Image")));
			this.cmdBrowseDatabase.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cmdBrowseDatabase.ImageAlign")));
			this.cmdBrowseDatabase.ImageIndex = ((int)(resources.GetObject("cmdBrowseDatabase.ImageIndex")));
			this.cmdBrowseDatabase.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmdBrowseDatabase.ImeMode")));
			this.cmdBrowseDatabase.Location = ((System.Drawing.Point)(resources.GetObject("cmdBrowseDatabase.Location")));
			this.cmdBrowseDatabase.Name = "cmdBrowseDatabase";
			this.cmdBrowseDatabase.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmdBrowseDatabase.RightToLeft")));
			this.cmdBrowseDatabase.Size = ((System.Drawing.Size)(resources.GetObject("cmdBrowseDatabase.Size")));
			this.cmdBrowseDatabase.TabIndex = ((int)(resources.GetObject("cmdBrowseDatabase.TabIndex")));
			this.cmdBrowseDatabase.Text = resources.GetString("cmdBrowseDatabase.Text");
			this.cmdBrowseDatabase.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cmdBrowseDatabase.TextAlign")));
			this.cmdBrowseDatabase.Visible = ((bool)(resources.GetObject("cmdBrowseDatabase.Visible")));
			this.cmdBrowseDatabase.Click += new System.EventHandler(this.cmdBrowseDatabase_Click);
			// 
			// cmdBrowseMIF
			// 
			this.cmdBrowseMIF.AccessibleDescription = resources.GetString("cmdBrowseMIF.AccessibleDescription");
			this.cmdBrowseMIF.AccessibleName = resources.GetString("cmdBrowseMIF.AccessibleName");
			this.cmdBrowseMIF.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmdBrowseMIF.Anchor")));
			this.cmdBrowseMIF.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdBrowseMIF.BackgroundImage")));
			this.cmdBrowseMIF.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmdBrowseMIF.Dock")));
			this.cmdBrowseMIF.Enabled = ((bool)(resources.GetObject("cmdBrowseMIF.Enabled")));
			this.cmdBrowseMIF.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cmdBrowseMIF.FlatStyle")));
			this.cmdBrowseMIF.Font = ((System.Drawing.Font)(resources.GetObject("cmdBrowseMIF.Font")));
			this.cmdBrowseMIF.Image = ((System.Drawing.Image)(resources.GetObject("cmdBrowseMIF.Image")));
			this.cmdBrowseMIF.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cmdBrowseMIF.ImageAlign")));
			this.cmdBrowseMIF.ImageIndex = ((int)(resources.GetObject("cmdBrowseMIF.ImageIndex")));
			this.cmdBrowseMIF.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmdBrowseMIF.ImeMode")));
			this.cmdBrowseMIF.Location = ((System.Drawing.Point)(resources.GetObject("cmdBrowseMIF.Location")));
			this.cmdBrowseMIF.Name = "cmdBrowseMIF";
			this.cmdBrowseMIF.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmdBrowseMIF.RightToLeft")));
			this.cmdBrowseMIF.Size = ((System.Drawing.Size)(resources.GetObject("cmdBrowseMIF.Size")));
			this.cmdBrowseMIF.TabIndex = ((int)(resources.GetObject("cmdBrowseMIF.TabIndex")));
			this.cmdBrowseMIF.Text = resources.GetString("cmdBrowseMIF.Text");
			this.cmdBrowseMIF.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cmdBrowseMIF.TextAlign")));
			this.cmdBrowseMIF.Visible = ((bool)(resources.GetObject("cmdBrowseMIF.Visible")));
			this.cmdBrowseMIF.Click += new System.EventHandler(this.cmdBrowseMIF_Click);
			// 
			// txtMifFileLocation
			// 
			this.txtMifFileLocation.AccessibleDescription = resources.GetString("txtMifFileLocation.AccessibleDescription");
			this.txtMifFileLocation.AccessibleName = resources.GetString("txtMifFileLocation.AccessibleName");
			this.txtMifFileLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtMifFileLocation.Anchor")));
			this.txtMifFileLocation.AutoSize = ((bool)(resources.GetObject("txtMifFileLocation.AutoSize")));
			this.txtMifFileLocation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtMifFileLocation.BackgroundImage")));
			this.txtMifFileLocation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtMifFileLocation.Dock")));
			this.txtMifFileLocation.Enabled = ((bool)(resources.GetObject("txtMifFileLocation.Enabled")));
			this.txtMifFileLocation.Font = ((System.Drawing.Font)(resources.GetObject("txtMifFileLocation.Font")));
			this.txtMifFileLocation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtMifFileLocation.ImeMode")));
			this.txtMifFileLocation.Location = ((System.Drawing.Point)(resources.GetObject("txtMifFileLocation.Location")));
			this.txtMifFileLocation.MaxLength = ((int)(resources.GetObject("txtMifFileLocation.MaxLength")));
			this.txtMifFileLocation.Multiline = ((bool)(resources.GetObject("txtMifFileLocation.Multiline")));
			this.txtMifFileLocation.Name = "txtMifFileLocation";
			this.txtMifFileLocation.PasswordChar = ((char)(resources.GetObject("txtMifFileLocation.PasswordChar")));
			this.txtMifFileLocation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtMifFileLocation.RightToLeft")));
			this.txtMifFileLocation.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtMifFileLocation.ScrollBars")));
			this.txtMifFileLocation.Size = ((System.Drawing.Size)(resources.GetObject("txtMifFileLocation.Size")));
			this.txtMifFileLocation.TabIndex = ((int)(resources.GetObject("txtMifFileLocation.TabIndex")));
			this.txtMifFileLocation.Text = resources.GetString("txtMifFileLocation.Text");
			this.txtMifFileLocation.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtMifFileLocation.TextAlign")));
			this.txtMifFileLocation.Visible = ((bool)(resources.GetObject("txtMifFileLocation.Visible")));
			this.txtMifFileLocation.WordWrap = ((bool)(resources.GetObject("txtMifFileLocation.WordWrap")));
			// 
			// label2
			// 
			this.label2.AccessibleDescription = resources.GetString("label2.AccessibleDescription");
			this.label2.AccessibleName = resources.GetString("label2.AccessibleName");
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
			this.label2.Text = resources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
			this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
			// 
			// cmdDone
			// 
			this.cmdDone.AccessibleDescription = resources.GetString("cmdDone.AccessibleDescription");
			this.cmdDone.AccessibleName = resources.GetString("cmdDone.AccessibleName");
			this.cmdDone.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cmdDone.Anchor")));
			this.cmdDone.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cmdDone.BackgroundImage")));
			this.cmdDone.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdDone.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cmdDone.Dock")));
			this.cmdDone.Enabled = ((bool)(resources.GetObject("cmdDone.Enabled")));
			this.cmdDone.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cmdDone.FlatStyle")));
			this.cmdDone.Font = ((System.Drawing.Font)(resources.GetObject("cmdDone.Font")));
			this.cmdDone.Image = ((System.Drawing.Image)(resources.GetObject("cmdDone.Image")));
			this.cmdDone.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cmdDone.ImageAlign")));
			this.cmdDone.ImageIndex = ((int)(resources.GetObject("cmdDone.ImageIndex")));
			this.cmdDone.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmdDone.ImeMode")));
			this.cmdDone.Location = ((System.Drawing.Point)(resources.GetObject("cmdDone.Location")));
			this.cmdDone.Name = "cmdDone";
			this.cmdDone.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cmdDone.RightToLeft")));
			this.cmdDone.Size = ((System.Drawing.Size)(resources.GetObject("cmdDone.Size")));
			this.cmdDone.TabIndex = ((int)(resources.GetObject("cmdDone.TabIndex")));
			this.cmdDone.Text = resources.GetString("cmdDone.Text");
			this.cmdDone.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cmdDone.TextAlign")));
			this.cmdDone.Visible = ((bool)(resources.GetObject("cmdDone.Visible")));
			this.cmdDone.Click += new System.EventHandler(this.cmdDone_Click);
			// 
			// txtMifFilename
			// 
			this.txtMifFilename.AccessibleDescription = resources.GetString("txtMifFilename.AccessibleDescription");
			this.txtMifFilename.AccessibleName = resources.GetString("txtMifFilename.AccessibleName");
			this.txtMifFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtMifFilename.Anchor")));
			this.txtMifFilename.AutoSize = ((bool)(resources.GetObject("txtMifFilename.AutoSize")));
			this.txtMifFilename.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtMifFilename.BackgroundImage")));
			this.txtMifFilename.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtMifFilename.Dock")));
			this.txtMifFilename.Enabled = ((bool)(resources.GetObject("txtMifFilename.Enabled")));
			this.txtMifFilename.Font = ((System.Drawing.Font)(resources.GetObject("txtMifFilename.Font")));
			this.txtMifFilename.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtMifFilename.ImeMode")));
			this.txtMifFilename.Location = ((System.Drawing.Point)(resources.GetObject("txtMifFilename.Location")));
			this.txtMifFilename.MaxLength = ((int)(resources.GetObject("txtMifFilename.MaxLength")));
			this.txtMifFilename.Multiline = ((bool)(resources.GetObject("txtMifFilename.Multiline")));
			this.txtMifFilename.Name = "txtMifFilename";
			this.txtMifFilename.PasswordChar = ((char)(resources.GetObject("txtMifFilename.PasswordChar")));
			this.txtMifFilename.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtMifFilename.RightToLeft")));
			this.txtMifFilename.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtMifFilename.ScrollBars")));
			this.txtMifFilename.Size = ((System.Drawing.Size)(resources.GetObject("txtMifFilename.Size")));
			this.txtMifFilename.TabIndex = ((int)(resources.GetObject("txtMifFilename.TabIndex")));
			this.txtMifFilename.Text = resources.GetString("txtMifFilename.Text");
			this.txtMifFilename.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtMifFilename.TextAlign")));
			this.txtMifFilename.Visible = ((bool)(resources.GetObject("txtMifFilename.Visible")));
			this.txtMifFilename.WordWrap = ((bool)(resources.GetObject("txtMifFilename.WordWrap")));
			// 
			// label3
			// 
			this.label3.AccessibleDescription = resources.GetString("label3.AccessibleDescription");
			this.label3.AccessibleName = resources.GetString("label3.AccessibleName");
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
			this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
			this.label3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
			this.label3.Enabled = ((bool)(resources.GetObject("label3.Enabled")));
			this.label3.Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
			this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
			this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
			this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
			this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
			this.label3.Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
			this.label3.Name = "label3";
			this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
			this.label3.Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
			this.label3.TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
			this.label3.Text = resources.GetString("label3.Text");
			this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
			this.label3.Visible = ((bool)(resources.GetObject("label3.Visible")));
			// 
			// Form1
			// 
			this.AcceptButton = this.cmdConvert;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.cmdDone;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.txtMifFilename);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.cmdDone);
			this.Controls.Add(this.cmdBrowseMIF);
			this.Controls.Add(this.txtMifFileLocation);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cmdBrowseDatabase);
			this.Controls.Add(this.txtDatabaseFile);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmdConvert);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "Form1";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		#endregion
	
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
            // The culture is set before new Form1() runs InitializeComponent, so the form's
            // resources are loaded only after it is in place.
            CultureManager.SetCurrentCulture(new CultureInfo(GetCultureFromIniFile()));
			Application.Run(new Form1());
		}

        private static string GetCultureFromIniFile()
        {
            var iniFile = INIFileFactory.CreateSpecifiedDirectoryINIFile("", "ATSII.ini");
            // Falls back to the current culture's name when the Default section has no Culture
            // key.
            return iniFile.GetString("Default", "Culture", CultureInfo.CurrentCulture.Name);
        }

		private void cmdConvert_Click(object sender, System.EventArgs e)
		{
			// Any exception during validation or conversion ends in one generic error message.
			try
			{
				// Read all necessary fields
				string strDatabase = txtDatabaseFile.Text;
				// Make sure something was retrieved
				if(strDatabase == "")
				{
					MessageBox.Show(ResourceBundleColor2Mif.GetResourceBundleColor2Mif().GetString("You must select an ATS UserColor or Pantone library."));
					txtDatabaseFile.Focus();
					return;
				}
				// Verify the database file is a database file
				if(strDatabase.Length < 3 || strDatabase.Substring(strDatabase.Length-3, 3).ToLower() != ".db")
					// Add the extension
					strDatabase += ".db";

				// Verify the database file exists
				if(!File.Exists(strDatabase))
				{
					MessageBox.Show(ResourceBundleColor2Mif.GetResourceBundleColor2Mif().GetString("You must select a valid ATS UserColor or Pantone library."));
					txtDatabaseFile.Focus();
					return;
				}

				// Separate the Database file from the path
				FileInfo fi = new FileInfo(strDatabase);
				// Drops the last three characters, e.g. "COLORS.db" gives "COLORS"; the path is
				// the full name with the file name removed, such as "C:\LIB\".
				string strDatabaseFile = fi.Name.Remove(fi.Name.Length - 3, 3);
				string strDatabasePath = fi.FullName.Replace(fi.Name, "");
				string strFolder = txtMifFileLocation.Text;
				string strMifFileName = txtMifFilename.Text;

				// Check MIF folder
				if(strFolder == "")
				{
					MessageBox.Show(ResourceBundleColor2Mif.GetResourceBundleColor2Mif().GetString("You must specify a folder in which to place the MIF file."));
					txtMifFileLocation.Focus();
					return;
				}

				// Check MIF filename
				if(strMifFileName == "")
				{
					MessageBox.Show(ResourceBundleColor2Mif.GetResourceBundleColor2Mif().GetString("You must specify a MIF filename."));
					txtMifFilename.Focus();
					return;
				}

				// Appends the extension only when it is missing in any casing, so "out" becomes
				// "out.mif" and "OUT.MIF" is kept.
				if(strMifFileName.Length < 4 || strMifFileName.Substring(strMifFileName.Length-4, 4).ToLower() != ".mif")
					// Add the extension
					strMifFileName += ".mif";

				// strFolder cannot be empty here because of the check above, so Substring on its
				// last character cannot fail.
				if(strFolder.Substring(strFolder.Length-1, 1) != "\\")
					strFolder += "\\";

				// Write folder and filenames back to window
				txtMifFileLocation.Text = strFolder;
				// The normalized folder and name are written back so the user sees exactly what
				// will be used.
				txtMifFilename.Text = strMifFileName;

				// Build the ColorFactory
				CColorFactory factory = new CColorFactory(strDatabasePath, strDatabaseFile);
				// Attempt to build the color list
				if(!factory.BuildColorList())
				{
					// A false result from BuildColorList stops the run before any MIF file is
					// written.
					ShowError(ResourceBundleColor2Mif.GetResourceBundleColor2Mif().GetString("Sorry, but the ATS database you have selected is not a valid color library database."));		// Let the user know what happened
					return;
				}
				// Create the MIF file
				CMifFactory mifFactory = new CMifFactory(strFolder, strMifFileName, strDatabaseFile, factory.CustomerName, factory.CustomerComment, factory.ColorList);
				// Attempt to write the database to the file
				if(mifFactory.BuildMifFile())
				{
					// Report success to the user
					System.Windows.Forms.MessageBox.Show(ResourceBundleColor2Mif.GetResourceBundleColor2Mif().GetString("The MIF file was successfully generated!"));
				}
				else
				{
					MessageBox.Show(ResourceBundleColor2Mif.GetResourceBundleColor2Mif().GetString("Due to an error, the MIF file was not generated."));
				}
			}
			catch
			{
				// The catch has no type, so it handles every exception the same way.
				ShowError(ResourceBundleColor2Mif.GetResourceBundleColor2Mif().GetString("An error has occurred that prevents the conversion from completing."));
			}
		}

		/// <summary>
		/// Also triggered by Escape, since cmdDone is the form's CancelButton.
		/// </summary>
		private void cmdDone_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void cmdBrowseMIF_Click(object sender, System.EventArgs e)
		{
			// Open Location dialog box
			try
			{
				FolderBrowserDialog fileDlg = new FolderBrowserDialog();
				// With the new-folder button hidden, the user can only pick a folder that already
				// exists.
				fileDlg.RootFolder = Environment.SpecialFolder.MyComputer;
				fileDlg.ShowNewFolderButton = false;
				
				// Determine usre response
				if(fileDlg.ShowDialog() == DialogResult.OK)
				{
					// Update location
					txtMifFileLocation.Text = fileDlg.SelectedPath;
				}
			}
			catch
			{
				ShowError(ResourceBundleColor2Mif.GetResourceBundleColor2Mif().GetString("The MIF file location could not be determined."));		// Let the user know what happened
			}
		}

		private void cmdBrowseDatabase_Click(object sender, System.EventArgs e)
		{
			// Open Location dialog box
			try
			{
				OpenFileDialog fileDlg = new OpenFileDialog();
				
				// Setup filter
				fileDlg.InitialDirectory = txtDatabaseFile.Text;
				fileDlg.Filter = "Paradox database files (*.db)|*.db";
				fileDlg.FilterIndex = 1;
				// Puts the process's current directory back after the dialog closes.
				fileDlg.RestoreDirectory = true;

				// Determine usre response
				if(fileDlg.ShowDialog() == DialogResult.OK)
				{
					// Update location
					txtDatabaseFile.Text = fileDlg.FileName;
				}
			}
			catch
			{
				ShowError(ResourceBundleColor2Mif.GetResourceBundleColor2Mif().GetString("The Database location could not be determined."));		// Let the user know what happened
			}
		}

		// Shows an error dialog box.
		private static void ShowError(string sErrorString)
		{
			// Every error shown through this method uses an OK button, a warning icon and the
			// title "Error".
			MessageBox.Show(sErrorString, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Write out Default location
			txtDatabaseFile.Text = m_LibLocation;
			// Default output folder; cmdConvert_Click leaves it as is because it already ends in a
			// backslash.
			txtMifFileLocation.Text = @"C:\";
		}
	}
}
