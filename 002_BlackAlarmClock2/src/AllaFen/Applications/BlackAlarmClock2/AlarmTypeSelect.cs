/*
 * Dialog that shows the alarm type stored in Clock.Settings and writes the user's choice back to
 * it when OK is clicked. The Load handler copies the stored type and resource path into the radio
 * buttons, combo box and text boxes. Editing or browsing any input checks the radio button it
 * belongs to, so the radio buttons alone decide what cmdOK_Click saves. Two Test buttons try the
 * chosen media file on a hidden Windows Media Player control and start the chosen program. The
 * media Test button's caption tracks the player's state through its PlayStateChange event.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Diagnostics;
using System;

namespace AllaFen.Applications.BlackAlarmClock2
{
    /// <summary>
    /// Dialog for choosing the alarm type.
    /// </summary>
    public class AlarmTypeSelect : Form
    {
        private RadioButton rdoBeep;
        private RadioButton rdoMediaFile;
        private TextBox txtMediaFile;
        private Button cmdBrowseMediaFile;
        /// <summary>
        /// Hidden player used only by the media Test button; its PlayStateChange event switches
        /// cmdTestSndFile between "Test" and "Stop".
        /// </summary>
        private AxWMPLib.AxWindowsMediaPlayer MediaPlayer;
        private Button cmdTestSndFile;
        private RadioButton rdoPlayCD;
        private RadioButton rdoLogoff;
        private RadioButton rdoExecute;
        private Button cmdOK;
        private Button cmdCancel;
        private Button cmdTestExe;
        private Button cmdBrowseExe;
        /// <summary>
        /// The four item texts are matched as literal strings in AlarmTypeSelect_Load and
        /// cmdOK_Click, so renaming an item means changing both switches.
        /// </summary>
        private ComboBox cboLogoff;
        private TextBox txtExe;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        // constructor
        public AlarmTypeSelect(Clock ownerForm)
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
            // components is disposed only on an explicit Dispose, not during finalization; the
            // base class then releases the form's own resources.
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AlarmTypeSelect));
            this.rdoBeep = new System.Windows.Forms.RadioButton();
            this.rdoMediaFile = new System.Windows.Forms.RadioButton();
            this.txtMediaFile = new System.Windows.Forms.TextBox();
            this.cmdBrowseMediaFile = new System.Windows.Forms.Button();
            this.MediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
            this.cmdTestSndFile = new System.Windows.Forms.Button();
            this.rdoPlayCD = new System.Windows.Forms.RadioButton();
            this.rdoLogoff = new System.Windows.Forms.RadioButton();
            this.cboLogoff = new System.Windows.Forms.ComboBox();
            this.rdoExecute = new System.Windows.Forms.RadioButton();
            this.txtExe = new System.Windows.Forms.TextBox();
            this.cmdTestExe = new System.Windows.Forms.Button();
            this.cmdBrowseExe = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.MediaPlayer)).BeginInit();
            this.SuspendLayout();
            // 
            // rdoBeep
            // 
            this.rdoBeep.Checked = true;
            this.rdoBeep.Location = new System.Drawing.Point(8, 8);
            this.rdoBeep.Name = "rdoBeep";
            this.rdoBeep.Size = new System.Drawing.Size(360, 16);
            this.rdoBeep.TabIndex = 0;
            this.rdoBeep.TabStop = true;
            this.rdoBeep.Text = "Beep";
            // 
            // rdoMediaFile
            // 
            this.rdoMediaFile.Location = new System.Drawing.Point(8, 32);
            this.rdoMediaFile.Name = "rdoMediaFile";
            this.rdoMediaFile.Size = new System.Drawing.Size(360, 16);
            this.rdoMediaFile.TabIndex = 1;
            this.rdoMediaFile.Text = "Play Media File";
            // 
            // txtMediaFile
            // 
            this.txtMediaFile.BackColor = System.Drawing.Color.Black;
            this.txtMediaFile.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.txtMediaFile.Location = new System.Drawing.Point(24, 48);
            this.txtMediaFile.Name = "txtMediaFile";
            this.txtMediaFile.Size = new System.Drawing.Size(224, 20);
            this.txtMediaFile.TabIndex = 2;
            this.txtMediaFile.Text = "";
            this.txtMediaFile.TextChanged += new System.EventHandler(this.txtMediaFile_TextChanged);
            // 
            // cmdBrowseMediaFile
            // 
            this.cmdBrowseMediaFile.Location = new System.Drawing.Point(256, 48);
            this.cmdBrowseMediaFile.Name = "cmdBrowseMediaFile";
            this.cmdBrowseMediaFile.Size = new System.Drawing.Size(72, 24);
            this.cmdBrowseMediaFile.TabIndex = 3;
            this.cmdBrowseMediaFile.Text = "Browse ...";
            this.cmdBrowseMediaFile.Click += new System.EventHandler(this.cmdBrowseMediaFile_Click);
            // 
            // MediaPlayer
            // 
            this.MediaPlayer.Enabled = true;
            this.MediaPlayer.Location = new System.Drawing.Point(176, 8);
            this.MediaPlayer.Name = "MediaPlayer";
            this.MediaPlayer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("MediaPlayer.OcxState")));
            this.MediaPlayer.Size = new System.Drawing.Size(184, 32);
            this.MediaPlayer.TabIndex = 4;
            this.MediaPlayer.Visible = false;
            this.MediaPlayer.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(this.MediaPlayer_PlayStateChange);
            // 
            // cmdTestSndFile
            // 
            this.cmdTestSndFile.Location = new System.Drawing.Point(336, 48);
            this.cmdTestSndFile.Name = "cmdTestSndFile";
            this.cmdTestSndFile.Size = new System.Drawing.Size(48, 24);
            this.cmdTestSndFile.TabIndex = 5;
            this.cmdTestSndFile.Text = "Test";
            this.cmdTestSndFile.Click += new System.EventHandler(this.cmdTestSndFile_Click);
            // 
            // rdoPlayCD
            // 
            this.rdoPlayCD.Location = new System.Drawing.Point(8, 72);
            this.rdoPlayCD.Name = "rdoPlayCD";
            this.rdoPlayCD.Size = new System.Drawing.Size(368, 16);
            this.rdoPlayCD.TabIndex = 6;
            this.rdoPlayCD.Text = "CD Player (play)";
            // 
            // rdoLogoff
            // 
            this.rdoLogoff.Location = new System.Drawing.Point(8, 96);
            this.rdoLogoff.Name = "rdoLogoff";
            this.rdoLogoff.Size = new System.Drawing.Size(376, 16);
            this.rdoLogoff.TabIndex = 7;
            // 
            // cboLogoff
            // 
            this.cboLogoff.BackColor = System.Drawing.Color.Black;
            this.cboLogoff.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLogoff.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.cboLogoff.Items.AddRange(new object[] {
            "Lock out",
            "Logoff",
            "Reboot",
            "Shut down"});
            this.cboLogoff.Location = new System.Drawing.Point(24, 96);
            this.cboLogoff.Name = "cboLogoff";
            this.cboLogoff.Size = new System.Drawing.Size(232, 21);
            this.cboLogoff.TabIndex = 8;
            this.cboLogoff.SelectedIndexChanged += new System.EventHandler(this.cboLogoff_SelectedIndexChanged);
            // 
            // rdoExecute
            // 
            this.rdoExecute.Location = new System.Drawing.Point(8, 120);
            this.rdoExecute.Name = "rdoExecute";
            this.rdoExecute.Size = new System.Drawing.Size(248, 16);
            this.rdoExecute.TabIndex = 9;
            this.rdoExecute.Text = "Execute program ...";
            // 
            // txtExe
            // 
            this.txtExe.BackColor = System.Drawing.Color.Black;
            this.txtExe.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.txtExe.Location = new System.Drawing.Point(24, 136);
            this.txtExe.Name = "txtExe";
            this.txtExe.Size = new System.Drawing.Size(224, 20);
            this.txtExe.TabIndex = 10;
            this.txtExe.Text = "";
            this.txtExe.TextChanged += new System.EventHandler(this.txtExe_TextChanged);
            // 
            // cmdTestExe
            // 
            this.cmdTestExe.Location = new System.Drawing.Point(336, 136);
            this.cmdTestExe.Name = "cmdTestExe";
            this.cmdTestExe.Size = new System.Drawing.Size(48, 24);
            this.cmdTestExe.TabIndex = 12;
            this.cmdTestExe.Text = "Test";
            this.cmdTestExe.Click += new System.EventHandler(this.cmdTestExe_Click);
            // 
            // cmdBrowseExe
            // 
            this.cmdBrowseExe.Location = new System.Drawing.Point(256, 136);
            this.cmdBrowseExe.Name = "cmdBrowseExe";
            this.cmdBrowseExe.Size = new System.Drawing.Size(72, 24);
            this.cmdBrowseExe.TabIndex = 11;
            this.cmdBrowseExe.Text = "Browse ...";
            this.cmdBrowseExe.Click += new System.EventHandler(this.cmdBrowseExe_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(256, 176);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(64, 24);
            this.cmdOK.TabIndex = 14;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(328, 176);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(64, 24);
            this.cmdCancel.TabIndex = 13;
            this.cmdCancel.Text = "Cancel";
            // 
            // AlarmTypeSelect
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(400, 206);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdTestExe);
            this.Controls.Add(this.cmdBrowseExe);
            this.Controls.Add(this.txtExe);
            this.Controls.Add(this.rdoExecute);
            this.Controls.Add(this.cboLogoff);
            this.Controls.Add(this.rdoLogoff);
            this.Controls.Add(this.rdoPlayCD);
            this.Controls.Add(this.cmdTestSndFile);
            this.Controls.Add(this.MediaPlayer);
            this.Controls.Add(this.cmdBrowseMediaFile);
            this.Controls.Add(this.txtMediaFile);
            this.Controls.Add(this.rdoMediaFile);
            this.Controls.Add(this.rdoBeep);
            this.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlarmTypeSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Alarm Type Select";
            this.Load += new System.EventHandler(this.AlarmTypeSelect_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MediaPlayer)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void cmdBrowseMediaFile_Click(object sender, System.EventArgs e)
        {
            // The media option is checked before the dialog opens, so it stays selected even if
            // the user cancels.
            rdoMediaFile.Checked = true;

            // show open file dialog
            OpenFileDialog openFileDialog;
            openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "Media files (all types)|*.asx;*.wax;*.m3u;*.wpl;*.wvx;*.wmx;"
                                    + "*.dvr-ms;*.mid;*.rmi;*.midi;*.mpeg;*.mpg;*.m1v;*.mp2;*.mpa;*.mpe;*.wav;*.snd;*.au;*.aif;*.aifc;*.aiff;*.wma;*.mp3;*.asf;*.wm;*.wma;*.wmv;*.wmd;*.avi;*.wmv|"
                                    + "WAV files (*.wav)|*.wav|"
                                    + "MP3 files (*.mp3)|*.mp3|"
                                    + "WMA files (*.wma)|*.wma|"
                                    + "All files (*.*)|*.*";
            // Cancel keeps the existing path in the text box.
            if (openFileDialog.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            // The assignment also raises TextChanged, which checks rdoMediaFile again.
            txtMediaFile.Text = openFileDialog.FileName;
        }

        /// <summary>
        /// Applies the clock's display settings to the dialog: the dim colour becomes the
        /// background, the bright colour the text, and the misc display font the font.
        /// </summary>
        public void ResetColors()
        {
            BackColor = Clock.Settings.MiscDisplayFont2.DimColor;
            ForeColor = Clock.Settings.MiscDisplayFont2.BrightColor;
            Font = Clock.Settings.MiscDisplayFont.Font;

            // The text boxes and the combo box are given the form's colours explicitly so they
            // match the form instead of keeping the black set by the designer.
            txtMediaFile.BackColor = BackColor;
            txtMediaFile.ForeColor = ForeColor;

            cboLogoff.BackColor = BackColor;
            cboLogoff.ForeColor = ForeColor;

            txtExe.BackColor = BackColor;
            txtExe.ForeColor = ForeColor;
        }

        private void AlarmTypeSelect_Load(object sender, EventArgs e)
        {
            // Colours are applied first. Selecting index 0 keeps the combo from showing empty text
            // and also raises SelectedIndexChanged, which checks rdoLogoff. The switch that
            // follows runs afterwards, so for each listed type its own radio button replaces that
            // choice.
            ResetColors();

            // setup form
            cboLogoff.SelectedIndex = 0;

            // load values
            switch (Clock.Settings.BuzzType)
            {
                case AlarmType.Beep:
                    rdoBeep.Checked = true;
                    break;
                case AlarmType.ExternalSoundFile:
                    rdoMediaFile.Checked = true;
                    // Setting the text raises TextChanged, which checks rdoMediaFile again, the
                    // same button as the line above.
                    txtMediaFile.Text = Clock.Settings.AlarmResource;
                    break;
                case AlarmType.AudioCD:
                    rdoPlayCD.Checked = true;
                    break;
                case AlarmType.Lockout:
                    rdoLogoff.Checked = true;
                    // In a DropDownList combo, the assigned text has to equal an item exactly for
                    // that item to be selected.
                    cboLogoff.Text = "Lock out";
                    break;
                case AlarmType.Logoff:
                    rdoLogoff.Checked = true;
                    cboLogoff.Text = "Logoff";
                    break;
                case AlarmType.Restart:
                    rdoLogoff.Checked = true;
                    cboLogoff.Text = "Reboot";
                    break;
                case AlarmType.Shutdown:
                    rdoLogoff.Checked = true;
                    cboLogoff.Text = "Shut down";
                    break;
                case AlarmType.Exe:
                    rdoExecute.Checked = true;
                    txtExe.Text = Clock.Settings.AlarmResource;
                    break;
            }

            // set focus
            rdoBeep.Focus();
        }

        /// <summary>
        /// Typing a path selects the media option, so the edited field is the one that gets saved.
        /// </summary>
        private void txtMediaFile_TextChanged(object sender, System.EventArgs e)
        {
            rdoMediaFile.Checked = true;
        }

        private void cboLogoff_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            rdoLogoff.Checked = true;
        }

        private void txtExe_TextChanged(object sender, System.EventArgs e)
        {
            rdoExecute.Checked = true;
        }

        private void cmdBrowseExe_Click(object sender, System.EventArgs e)
        {
            rdoExecute.Checked = true;

            // show open file dialog
            OpenFileDialog openFileDialog;
            openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "Executable files (*.exe)|*.exe|All files (*.*)|*.*";
            if (openFileDialog.ShowDialog(this) == DialogResult.Cancel)
            {
                return;
            }

            txtExe.Text = openFileDialog.FileName;
        }

        /// <summary>
        /// This handler runs before the dialog closes with OK, which comes from the button's
        /// DialogResult. Cancel saves nothing. AlarmResource changes only for the media file and
        /// execute options; the other types leave the previous path stored.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            if (rdoBeep.Checked)
            {
                Clock.Settings.BuzzType = AlarmType.Beep;
            }
            else if (rdoMediaFile.Checked)
            {
                Clock.Settings.BuzzType = AlarmType.ExternalSoundFile;
                Clock.Settings.AlarmResource = txtMediaFile.Text;
            }
            else if (rdoPlayCD.Checked)
            {
                Clock.Settings.BuzzType = AlarmType.AudioCD;
            }
            else if (rdoLogoff.Checked)
            {
                // The combo text is mapped back to a type; for example "Reboot" becomes
                // AlarmType.Restart. Text that matches no case leaves BuzzType as it was.
                switch (cboLogoff.Text)
                {
                    case "Logoff":
                        Clock.Settings.BuzzType = AlarmType.Logoff;
                        break;
                    case "Lock out":
                        Clock.Settings.BuzzType = AlarmType.Lockout;
                        break;
                    case "Shut down":
                        Clock.Settings.BuzzType = AlarmType.Shutdown;
                        break;
                    case "Reboot":
                        Clock.Settings.BuzzType = AlarmType.Restart;
                        break;
                }
            }
            else if (rdoExecute.Checked)
            {
                Clock.Settings.BuzzType = AlarmType.Exe;
                Clock.Settings.AlarmResource = txtExe.Text;
            }
        }

        private void cmdTestSndFile_Click(object sender, System.EventArgs e)
        {
            // The caption doubles as the playback state: "Test" starts playback and "Stop" stops
            // it.
            if (cmdTestSndFile.Text == "Test")
            {
                try
                {
                    // The playlist is cleared first so that only the file in the text box plays.
                    MediaPlayer.currentPlaylist.clear();
                    MediaPlayer.currentPlaylist.appendItem(MediaPlayer.newMedia(txtMediaFile.Text));
                    MediaPlayer.Ctlcontrols.play();
                }
                catch (Exception ex)
                {
                    // If playback fails, for example because of an invalid path, no playing state
                    // is reached, so the caption stays "Test".
                    MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else if (cmdTestSndFile.Text == "Stop")
            {
                try
                {
                    MediaPlayer.Ctlcontrols.stop();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                // Reached only if the caption is neither "Test" nor "Stop".
                MessageBox.Show(this, "Um, .. huh?");
            }
        }

        private void MediaPlayer_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            // Only playing relabels the button to "Stop" and only stopped relabels it back to
            // "Test". Every other state leaves the caption as it is.
            if (e.newState == (int)WMPLib.WMPPlayState.wmppsPlaying)
            {
                cmdTestSndFile.Text = "Stop";
            }
            else if (e.newState == (int)WMPLib.WMPPlayState.wmppsStopped)
            {
                cmdTestSndFile.Text = "Test";
            }
        }

        private void cmdTestExe_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The text is passed to Process.Start as the file to start. An empty or missing
                // path throws, and the message is shown to the user instead of ending the dialog.
                Process.Start(txtExe.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
