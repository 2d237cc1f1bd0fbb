using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace AllaFen.Applications.BlackAlarmClock2
{
	/// <summary>
	/// Edits the four FontSettings in Clock.Settings. Changes are written only by OK, and Cancel
	/// has no handler, so closing it any other way writes nothing.
	/// </summary>
	public class FontSettingsForm : Form
	{
    private GroupBox ClockGroupBox;
    private Label label1;
    private ComboBox cboClockFont;
    private Label label2;
    private ComboBox cboClockFontSize;
    private Label label3;
    private PictureBox ClockColor;
    private CheckBox chkClockFontBold;
    private GroupBox groupBox1;
    private Label label4;
    private Label label5;
    private Label label6;
    private Button cmdCancel;
    private Button cmdOK;
    private PictureBox AlarmColorBright;
    private CheckBox chkAlarmFontItalic;
    private CheckBox chkAlarmFontBold;
    private PictureBox AlarmColorDim;
    private ComboBox cboAlarmFontSize;
    private ComboBox cboAlarmFont;
    private GroupBox groupBox2;
    private PictureBox MiscColorBright;
    private CheckBox chkMiscFontItalic;
    private CheckBox chkMiscFontBold;
    private PictureBox MiscColorDim;
    private Label label7;
    private ComboBox cboMiscFontSize;
    private Label label8;
    private ComboBox cboMiscFont;
    private Label label9;
    private PictureBox MiscColor2Dim;
    private PictureBox MiscColor2Bright;
    private CheckBox chkClockFontItalic;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

		public FontSettingsForm()
		{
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
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
    {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FontSettingsForm));
			this.ClockGroupBox = new System.Windows.Forms.GroupBox();
			this.chkClockFontItalic = new System.Windows.Forms.CheckBox();
			this.chkClockFontBold = new System.Windows.Forms.CheckBox();
			this.ClockColor = new System.Windows.Forms.PictureBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cboClockFontSize = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cboClockFont = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.AlarmColorBright = new System.Windows.Forms.PictureBox();
			this.chkAlarmFontItalic = new System.Windows.Forms.CheckBox();
			this.chkAlarmFontBold = new System.Windows.Forms.CheckBox();
			this.AlarmColorDim = new System.Windows.Forms.PictureBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cboAlarmFontSize = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cboAlarmFont = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.MiscColor2Bright = new System.Windows.Forms.PictureBox();
			this.MiscColor2Dim = new System.Windows.Forms.PictureBox();
			this.MiscColorBright = new System.Windows.Forms.PictureBox();
			this.chkMiscFontItalic = new System.Windows.Forms.CheckBox();
			this.chkMiscFontBold = new System.Windows.Forms.CheckBox();
			this.MiscColorDim = new System.Windows.Forms.PictureBox();
			this.label7 = new System.Windows.Forms.Label();
			this.cboMiscFontSize = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.cboMiscFont = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.ClockGroupBox.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// ClockGroupBox
			// 
			this.ClockGroupBox.Controls.Add(this.chkClockFontItalic);
			this.ClockGroupBox.Controls.Add(this.chkClockFontBold);
			this.ClockGroupBox.Controls.Add(this.ClockColor);
			this.ClockGroupBox.Controls.Add(this.label3);
			this.ClockGroupBox.Controls.Add(this.cboClockFontSize);
			this.ClockGroupBox.Controls.Add(this.label2);
			this.ClockGroupBox.Controls.Add(this.cboClockFont);
			this.ClockGroupBox.Controls.Add(this.label1);
			this.ClockGroupBox.Location = new System.Drawing.Point(8, 8);
			this.ClockGroupBox.Name = "ClockGroupBox";
			this.ClockGroupBox.Size = new System.Drawing.Size(368, 80);
			this.ClockGroupBox.TabIndex = 0;
			this.ClockGroupBox.TabStop = false;
			this.ClockGroupBox.Text = "Clock";
			// 
			// chkClockFontItalic
			// 
			this.chkClockFontItalic.Location = new System.Drawing.Point(88, 56);
			this.chkClockFontItalic.Name = "chkClockFontItalic";
			this.chkClockFontItalic.Size = new System.Drawing.Size(80, 16);
			this.chkClockFontItalic.TabIndex = 7;
			this.chkClockFontItalic.Text = "Italic";
			// 
			// chkClockFontBold
			// 
			this.chkClockFontBold.Location = new System.Drawing.Point(8, 56);
			this.chkClockFontBold.Name = "chkClockFontBold";
			this.chkClockFontBold.Size = new System.Drawing.Size(80, 16);
			this.chkClockFontBold.TabIndex = 6;
			this.chkClockFontBold.Text = "Bold";
			// 
			// ClockColor
			// 
			this.ClockColor.BackColor = System.Drawing.Color.Lime;
			this.ClockColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ClockColor.Location = new System.Drawing.Point(272, 32);
			this.ClockColor.Name = "ClockColor";
			this.ClockColor.Size = new System.Drawing.Size(88, 24);
			this.ClockColor.TabIndex = 5;
			this.ClockColor.TabStop = false;
			this.ClockColor.Click += new System.EventHandler(this.ClockColor_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(272, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Display Color:";
			// 
			// cboClockFontSize
			// 
			this.cboClockFontSize.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "12",
            "14",
            "16",
            "18",
            "20",
            "22",
            "24",
            "28",
            "32",
            "38",
            "42",
            "48",
            "72"});
			this.cboClockFontSize.Location = new System.Drawing.Point(208, 32);
			this.cboClockFontSize.Name = "cboClockFontSize";
			this.cboClockFontSize.Size = new System.Drawing.Size(56, 21);
			this.cboClockFontSize.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(208, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Font Size:";
			// 
			// cboClockFont
			// 
			this.cboClockFont.Location = new System.Drawing.Point(8, 32);
			this.cboClockFont.Name = "cboClockFont";
			this.cboClockFont.Size = new System.Drawing.Size(192, 21);
			this.cboClockFont.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Font:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.AlarmColorBright);
			this.groupBox1.Controls.Add(this.chkAlarmFontItalic);
			this.groupBox1.Controls.Add(this.chkAlarmFontBold);
			this.groupBox1.Controls.Add(this.AlarmColorDim);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.cboAlarmFontSize);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.cboAlarmFont);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Location = new System.Drawing.Point(8, 95);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(368, 80);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Alarm Setting";
			// 
			// AlarmColorBright
			// 
			this.AlarmColorBright.BackColor = System.Drawing.Color.Lime;
			this.AlarmColorBright.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.AlarmColorBright.Location = new System.Drawing.Point(320, 32);
			this.AlarmColorBright.Name = "AlarmColorBright";
			this.AlarmColorBright.Size = new System.Drawing.Size(40, 24);
			this.AlarmColorBright.TabIndex = 8;
			this.AlarmColorBright.TabStop = false;
			this.AlarmColorBright.Click += new System.EventHandler(this.AlarmColorBright_Click);
			// 
			// chkAlarmFontItalic
			// 
			this.chkAlarmFontItalic.Location = new System.Drawing.Point(88, 56);
			this.chkAlarmFontItalic.Name = "chkAlarmFontItalic";
			this.chkAlarmFontItalic.Size = new System.Drawing.Size(80, 16);
			this.chkAlarmFontItalic.TabIndex = 7;
			this.chkAlarmFontItalic.Text = "Italic";
			// 
			// chkAlarmFontBold
			// 
			this.chkAlarmFontBold.Location = new System.Drawing.Point(8, 56);
			this.chkAlarmFontBold.Name = "chkAlarmFontBold";
			this.chkAlarmFontBold.Size = new System.Drawing.Size(80, 16);
			this.chkAlarmFontBold.TabIndex = 6;
			this.chkAlarmFontBold.Text = "Bold";
			// 
			// AlarmColorDim
			// 
			this.AlarmColorDim.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
			this.AlarmColorDim.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.AlarmColorDim.Location = new System.Drawing.Point(272, 32);
			this.AlarmColorDim.Name = "AlarmColorDim";
			this.AlarmColorDim.Size = new System.Drawing.Size(40, 24);
			this.AlarmColorDim.TabIndex = 5;
			this.AlarmColorDim.TabStop = false;
			this.AlarmColorDim.Click += new System.EventHandler(this.AlarmColorDim_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(272, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 16);
			this.label4.TabIndex = 4;
			this.label4.Text = "Display Color:";
			// 
			// cboAlarmFontSize
			// 
			this.cboAlarmFontSize.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "12",
            "14",
            "16",
            "18",
            "20",
            "22",
            "24",
            "28",
            "32",
            "38",
            "42",
            "48",
            "72"});
			this.cboAlarmFontSize.Location = new System.Drawing.Point(208, 32);
			this.cboAlarmFontSize.Name = "cboAlarmFontSize";
			this.cboAlarmFontSize.Size = new System.Drawing.Size(56, 21);
			this.cboAlarmFontSize.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(208, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 16);
			this.label5.TabIndex = 2;
			this.label5.Text = "Font Size:";
			// 
			// cboAlarmFont
			// 
			this.cboAlarmFont.Location = new System.Drawing.Point(8, 32);
			this.cboAlarmFont.Name = "cboAlarmFont";
			this.cboAlarmFont.Size = new System.Drawing.Size(192, 21);
			this.cboAlarmFont.TabIndex = 1;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(72, 16);
			this.label6.TabIndex = 0;
			this.label6.Text = "Font:";
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(304, 272);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(224, 272);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.MiscColor2Bright);
			this.groupBox2.Controls.Add(this.MiscColor2Dim);
			this.groupBox2.Controls.Add(this.MiscColorBright);
			this.groupBox2.Controls.Add(this.chkMiscFontItalic);
			this.groupBox2.Controls.Add(this.chkMiscFontBold);
			this.groupBox2.Controls.Add(this.MiscColorDim);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.cboMiscFontSize);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.cboMiscFont);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Location = new System.Drawing.Point(8, 184);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(368, 80);
			this.groupBox2.TabIndex = 4;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Misc Setting";
			// 
			// MiscColor2Bright
			// 
			this.MiscColor2Bright.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.MiscColor2Bright.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.MiscColor2Bright.Location = new System.Drawing.Point(344, 32);
			this.MiscColor2Bright.Name = "MiscColor2Bright";
			this.MiscColor2Bright.Size = new System.Drawing.Size(16, 24);
			this.MiscColor2Bright.TabIndex = 10;
			this.MiscColor2Bright.TabStop = false;
			this.MiscColor2Bright.Click += new System.EventHandler(this.MiscColor2Bright_Click);
			// 
			// MiscColor2Dim
			// 
			this.MiscColor2Dim.BackColor = System.Drawing.Color.Black;
			this.MiscColor2Dim.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.MiscColor2Dim.Location = new System.Drawing.Point(320, 32);
			this.MiscColor2Dim.Name = "MiscColor2Dim";
			this.MiscColor2Dim.Size = new System.Drawing.Size(16, 24);
			this.MiscColor2Dim.TabIndex = 9;
			this.MiscColor2Dim.TabStop = false;
			this.MiscColor2Dim.Click += new System.EventHandler(this.MiscColor2Dim_Click);
			// 
			// MiscColorBright
			// 
			this.MiscColorBright.BackColor = System.Drawing.Color.Lime;
			this.MiscColorBright.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.MiscColorBright.Location = new System.Drawing.Point(296, 32);
			this.MiscColorBright.Name = "MiscColorBright";
			this.MiscColorBright.Size = new System.Drawing.Size(16, 24);
			this.MiscColorBright.TabIndex = 8;
			this.MiscColorBright.TabStop = false;
			this.MiscColorBright.Click += new System.EventHandler(this.MiscColorBright_Click);
			// 
			// chkMiscFontItalic
			// 
			this.chkMiscFontItalic.Location = new System.Drawing.Point(88, 56);
			this.chkMiscFontItalic.Name = "chkMiscFontItalic";
			this.chkMiscFontItalic.Size = new System.Drawing.Size(80, 16);
			this.chkMiscFontItalic.TabIndex = 7;
			this.chkMiscFontItalic.Text = "Italic";
			// 
			// chkMiscFontBold
			// 
			this.chkMiscFontBold.Location = new System.Drawing.Point(8, 56);
			this.chkMiscFontBold.Name = "chkMiscFontBold";
			this.chkMiscFontBold.Size = new System.Drawing.Size(80, 16);
			this.chkMiscFontBold.TabIndex = 6;
			this.chkMiscFontBold.Text = "Bold";
			// 
			// MiscColorDim
			// 
			this.MiscColorDim.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
			this.MiscColorDim.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.MiscColorDim.Location = new System.Drawing.Point(272, 32);
			this.MiscColorDim.Name = "MiscColorDim";
			this.MiscColorDim.Size = new System.Drawing.Size(16, 24);
			this.MiscColorDim.TabIndex = 5;
			this.MiscColorDim.TabStop = false;
			this.MiscColorDim.Click += new System.EventHandler(this.MiscColorDim_Click);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(272, 16);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(88, 16);
			this.label7.TabIndex = 4;
			this.label7.Text = "Display Color:";
			// 
			// cboMiscFontSize
			// 
			this.cboMiscFontSize.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "12",
            "14",
            "16",
            "18",
            "20",
            "22",
            "24",
            "28",
            "32",
            "38",
            "42",
            "48",
            "72"});
			this.cboMiscFontSize.Location = new System.Drawing.Point(208, 32);
			this.cboMiscFontSize.Name = "cboMiscFontSize";
			this.cboMiscFontSize.Size = new System.Drawing.Size(56, 21);
			this.cboMiscFontSize.TabIndex = 3;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(208, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(56, 16);
			this.label8.TabIndex = 2;
			this.label8.Text = "Font Size:";
			// 
			// cboMiscFont
			// 
			this.cboMiscFont.Location = new System.Drawing.Point(8, 32);
			this.cboMiscFont.Name = "cboMiscFont";
			this.cboMiscFont.Size = new System.Drawing.Size(192, 21);
			this.cboMiscFont.TabIndex = 1;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(8, 16);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(72, 16);
			this.label9.TabIndex = 0;
			this.label9.Text = "Font:";
			// 
			// FontSettingsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(384, 304);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.ClockGroupBox);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FontSettingsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Font Settings";
			this.Load += new System.EventHandler(this.FontSettingsForm_Load);
			this.ClockGroupBox.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
    
    public void ResetColors()
    {
      this.BackColor = BlackAlarmClock2.Clock.Settings.MiscDisplayFont2.DimColor;
      this.ForeColor = BlackAlarmClock2.Clock.Settings.MiscDisplayFont2.BrightColor;
      this.Font = BlackAlarmClock2.Clock.Settings.MiscDisplayFont.Font;
    }

    public void ResetForm()
    {
      // All three font boxes get the same list of installed families.
      FontFamily[] fams = FontFamily.Families;

      // Cleared first, so loading the form again does not list each name twice.
      cboClockFont.Items.Clear();
      cboAlarmFont.Items.Clear();
      cboMiscFont.Items.Clear();

      foreach (FontFamily fam in fams)
      {
        cboClockFont.Items.Add(fam.Name);
        cboAlarmFont.Items.Add(fam.Name);
        cboMiscFont.Items.Add(fam.Name);
      }
      // Text is set after the list is filled. A stored name missing from the list still shows as
      // typed text.
      cboClockFont.Text = BlackAlarmClock2.Clock.Settings.MainClockFont.FontName;
      cboClockFontSize.Text = BlackAlarmClock2.Clock.Settings.MainClockFont.FontSize.ToString();
      ClockColor.BackColor = BlackAlarmClock2.Clock.Settings.MainClockFont.BrightColor;
      // Bold and italic are read from the built Font, not from the FontBold and FontItalic flags
      // that OK writes.
      chkClockFontBold.Checked = BlackAlarmClock2.Clock.Settings.MainClockFont.Font.Bold;
      chkClockFontItalic.Checked = BlackAlarmClock2.Clock.Settings.MainClockFont.Font.Italic;

      cboAlarmFont.Text = BlackAlarmClock2.Clock.Settings.AlarmSettingsFont.FontName;
      cboAlarmFontSize.Text = BlackAlarmClock2.Clock.Settings.AlarmSettingsFont.FontSize.ToString();
      AlarmColorDim.BackColor = BlackAlarmClock2.Clock.Settings.AlarmSettingsFont.DimColor;
      AlarmColorBright.BackColor = BlackAlarmClock2.Clock.Settings.AlarmSettingsFont.BrightColor;
      chkAlarmFontBold.Checked = BlackAlarmClock2.Clock.Settings.AlarmSettingsFont.Font.Bold;
      chkAlarmFontItalic.Checked = BlackAlarmClock2.Clock.Settings.AlarmSettingsFont.Font.Italic;

      cboMiscFont.Text = BlackAlarmClock2.Clock.Settings.MiscDisplayFont.FontName;
      cboMiscFontSize.Text = BlackAlarmClock2.Clock.Settings.MiscDisplayFont.FontSize.ToString();
      MiscColorDim.BackColor = BlackAlarmClock2.Clock.Settings.MiscDisplayFont.DimColor;
      MiscColorBright.BackColor = BlackAlarmClock2.Clock.Settings.MiscDisplayFont.BrightColor;
      chkMiscFontBold.Checked = BlackAlarmClock2.Clock.Settings.MiscDisplayFont.Font.Bold;
      chkMiscFontItalic.Checked = BlackAlarmClock2.Clock.Settings.MiscDisplayFont.Font.Italic;

      // The second misc font has only colors here. They are the palette that ResetColors paints
      // the dialogs with.
      MiscColor2Dim.BackColor = BlackAlarmClock2.Clock.Settings.MiscDisplayFont2.DimColor;
      MiscColor2Bright.BackColor = BlackAlarmClock2.Clock.Settings.MiscDisplayFont2.BrightColor;
    }

    private void FontSettingsForm_Load(object sender, System.EventArgs e)
    {
      // Colors come first, so the form is repainted before its fields are filled.
      this.ResetColors();
      this.ResetForm();
    }

    private void ClockColor_Click(object sender, System.EventArgs e)
    {
      this.ShowColorDialog((PictureBox)sender);
    }

    /// <summary>
    /// Shared by every swatch. The swatch's BackColor is the value that OK later stores.
    /// </summary>
    private void ShowColorDialog(PictureBox s)
    {
      using (ColorDialog dlg = new ColorDialog())
      {
        dlg.Color = s.BackColor;
        // Cancel leaves the swatch as it was.
        if (dlg.ShowDialog(this) == DialogResult.Cancel)
          return; // don't change button colors

        s.BackColor = dlg.Color;
      }
    }

    private void AlarmColorDim_Click(object sender, System.EventArgs e)
    {
      this.ShowColorDialog((PictureBox)sender);
    }

    private void AlarmColorBright_Click(object sender, System.EventArgs e)
    {
      this.ShowColorDialog((PictureBox)sender);
    }

    private void MiscColorDim_Click(object sender, System.EventArgs e)
    {
      this.ShowColorDialog((PictureBox)sender);
    }

    private void MiscColorBright_Click(object sender, System.EventArgs e)
    {
      this.ShowColorDialog((PictureBox)sender);
    }

    private void MiscColor2Dim_Click(object sender, System.EventArgs e)
    {
      this.ShowColorDialog((PictureBox)sender);
    }

    private void MiscColor2Bright_Click(object sender, System.EventArgs e)
    {
      this.ShowColorDialog((PictureBox)sender);
    }

    /// <summary>
    /// Writes straight into the shared settings objects, so the new fonts apply as soon as OK is
    /// pressed.
    /// </summary>
    private void cmdOK_Click(object sender, System.EventArgs e)
    {
      AlarmSettings settings = BlackAlarmClock2.Clock.Settings;
      FontSettings f1 = settings.MainClockFont;
      FontSettings f2 = settings.AlarmSettingsFont;
      FontSettings f3 = settings.MiscDisplayFont;
      FontSettings f4 = settings.MiscDisplayFont2;
      // A size that is not a number keeps the size in use.
      float size;

      // Taken as typed, with no check against the family list.
      f1.FontName = cboClockFont.Text;
      // TryParse uses the current culture: "12" gives 12, while "big" or an empty box keeps the
      // old size.
      f1.FontSize = float.TryParse(cboClockFontSize.Text, out size) ? size : f1.FontSize;
      f1.FontBold = chkClockFontBold.Checked;
      f1.FontItalic = chkClockFontItalic.Checked;
      // The main clock has only a bright color to edit. Its dim color is left alone.
      f1.BrightColor = ClockColor.BackColor;

      f2.FontName = cboAlarmFont.Text;
      f2.FontSize = float.TryParse(cboAlarmFontSize.Text, out size) ? size : f2.FontSize;
      f2.FontBold = chkAlarmFontBold.Checked;
      f2.FontItalic = chkAlarmFontItalic.Checked;
      f2.DimColor = AlarmColorDim.BackColor;
      f2.BrightColor = AlarmColorBright.BackColor;

      f3.FontName = cboMiscFont.Text;
      f3.FontSize = float.TryParse(cboMiscFontSize.Text, out size) ? size : f3.FontSize;
      f3.FontBold = chkMiscFontBold.Checked;
      f3.FontItalic = chkMiscFontItalic.Checked;
      f3.DimColor = MiscColorDim.BackColor;
      f3.BrightColor = MiscColorBright.BackColor;

      f4.DimColor = MiscColor2Dim.BackColor;
      f4.BrightColor = MiscColor2Bright.BackColor;

      // The button already carries DialogResult.OK. Setting it again and calling Close ends the
      // dialog even if that button property changes.
      DialogResult = DialogResult.OK;
      this.Close();
    }
	}
}
