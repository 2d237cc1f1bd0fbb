/*
 * Runs a desktop alarm clock window that shows the time every second, watches one alarm, and when
 * it falls due beeps, plays media, opens a program, script or web address, or ends the session.
 * Main repeats the registration check and the form's message loop until the user lets it stop.
 * Clock_Load reads the static Settings from an XML file, and ResetColors and UpdateView then paint
 * the controls from it. After that, ClockTimer_Tick calls UpdateTime and CheckAlarmTime each
 * second, and calls BuzzTick while Settings.Buzzing is true. StopAlarm ends a buzz, and
 * Clock_Closed writes Settings back to the same file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Media;
using System.Threading;
using System.Xml.Serialization;
using System.IO;
using WMPLib;
using Galvirel;
using Microsoft.VisualBasic;

namespace AllaFen.Applications.BlackAlarmClock2
{
    public class Clock : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox ClockFrame;
		private System.Windows.Forms.Label ClockDisplay;
		private System.Windows.Forms.Panel AlarmOffPanel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button AlarmOff;
		private System.Windows.Forms.Button ToggleView;
		private System.Windows.Forms.Timer ClockTimer;
		private System.Windows.Forms.PictureBox UpDownArrowPicture;
        private System.Windows.Forms.Panel SetButtonPanel;
		private System.Windows.Forms.CheckBox Repeating;
		private System.Windows.Forms.Button cmdSet;
		private System.Windows.Forms.Panel AlarmResourcePanel;
		private System.Windows.Forms.Button cmdSelectAlarmResource;
		private System.Windows.Forms.Label lblAlarmResource;
		private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel AlarmSetPanel;
		private System.Windows.Forms.Label lblAlarm;
        private System.Windows.Forms.Label lblSetFont;
        private System.Windows.Forms.Label AlarmTime;
        private System.Windows.Forms.Button cmdArm;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Height to return to when leaving the small view. The form starts sizable, so the first
		/// toggle takes the small-view branch and overwrites this value before the restore branch
		/// ever reads it.
		/// </summary>
		private int RestoreHeight=0;
		private AxWMPLib.AxWindowsMediaPlayer MediaPlayer;
		/// <summary>
		/// Static, so every Clock instance and any other form reach the same settings object. It is
		/// null until LoadSettings runs, so the handlers that read it depend on Clock_Load having
		/// run first.
		/// </summary>
		public static AlarmSettings Settings;
        private System.Windows.Forms.NotifyIcon TrayIcon;
        private System.Windows.Forms.ContextMenu TrayIconMenu;
        private System.Windows.Forms.MenuItem mnuShowClock;
        private System.Windows.Forms.MenuItem mnuStopAlarm;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.ToolTip lblAlarm_Tooltip;
        private System.Windows.Forms.MenuItem mnuArmAlarm;
        private System.Windows.Forms.CheckBox chkSyncNet;
        /// <summary>
        /// Counts timer ticks since the last online synchronization. It starts at 3600, so the
        /// first tick passes the threshold in UpdateTime. With synchronization on, the clock
        /// therefore syncs at startup and then every 3600 one-second ticks, about hourly.
        /// </summary>
        private int SyncCounter=3600;
        // The time of the previous alarm check; an alarm falls due once its time lies after it.
        private DateTime LastAlarmCheck = DateTime.Now;

		/// <summary>
		/// Set in the constructor to Clock.config under the per-user local application data folder.
		/// LoadSettings and SaveSettings both read and write this path.
		/// </summary>
		internal string SettingsFilePath;
        /// <summary>
        /// True once the current buzz has had its first tick. The first tick brings the window
        /// forward and runs one-shot actions; later ticks repeat only the sound, script and URL
        /// types, and only when Repeating is on. StopAlarm clears it.
        /// </summary>
        private bool Buzzed = false;
        /// <summary>
        /// Flips on each BuzzTick call, so the Alarm Off button alternates between two color pairs
        /// once per tick.
        /// </summary>
        private bool AlarmOffColorToggle = false;
        /// <summary>
        /// True while LoadSettings copies saved values into the checkboxes, so their CheckedChanged
        /// handlers neither write the values back nor start a synchronization.
        /// </summary>
        private bool loading = false;

        /// <summary>
        /// Entry point. The loop reruns the whole start sequence, with a new Clock and freshly
        /// loaded settings, each time the user answers Yes after an unexpected error. A refused
        /// registration check, a normal close of the window, an unregistered-product exception or a
        /// No answer ends it.
        /// </summary>
        [STAThread]
		public static void Main(string[] args)
		{
            //Start up the system and check everything
            bool tryagain = true;

            while (tryagain)
            {
                try
                {

                    //check to see if you should proceed
                    if (!Registration.CheckRegistration()) { break; } //user refused to proceed
                    // Cleared before the form runs, so a normal close of the window leaves the
                    // loop. Only the general catch below can set it back to true.
                    tryagain = false; //no error reported but check if unregistered

                    //is the product registered?
                    if (!Registration.IsRegistered)
                    {
                        //unregistered
                        string message = "Black Alarm Clock 2 is not known to be registered. Please register this software.";
                        Registration.ShowRegistrationDialog(message);
                    }
                    //run form
                    Application.Run(new Clock());
                    //show the registration if not registered
                    if (!Registration.IsRegistered) { Registration.ShowRegistrationDialog(); }
                }
                catch (Registration.UnregisteredException ex)
                {
                    //notify user
                    string message = ex.Message;
                    // This case never retries: the message and the registration dialog are shown
                    // once and the program ends.
                    MessageBox.Show(message, "Black Alarm Clock", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    //show dialog
                    Registration.ShowRegistrationDialog();
                    tryagain = false;
                }
                catch (Exception ex)
                {
                    //Handle errors
                    string message = ex.Message;
                    // Appends the inner exception's message, so an exception that wraps another
                    // shows both messages in the box.
                    if (ex.InnerException != null) { message += " " + ex.InnerException.Message; }
                    if (MessageBox.Show("An error occurred:\r\n\r\n\t" + message + "\r\n\r\nRestart Black Alarm Clock?",
                        "Black Alarm Clock: Error", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.Yes)
                    {
                        tryagain = true;
                    }
                    else
                    {
                        tryagain = false;
                    }
                }

            }
        }

        //Constructor
        public Clock()
        {
            // Double buffering, with all painting done in WM_PAINT, reduces flicker from the
            // labels the timer rewrites every second.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            //store original height
            RestoreHeight = this.Height;

            //default settings filepath
            SettingsFilePath = Application.LocalUserAppDataPath + @"\Clock.config";

            //initialize UI piece
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns the timer, tray icon and tooltip created with it in
                // InitializeComponent, so disposing it releases them, including the tray icon.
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
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Clock));
            this.ClockFrame = new System.Windows.Forms.GroupBox();
            this.ClockDisplay = new System.Windows.Forms.Label();
            this.AlarmOffPanel = new System.Windows.Forms.Panel();
            this.AlarmOff = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ToggleView = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.UpDownArrowPicture = new System.Windows.Forms.PictureBox();
            this.ClockTimer = new System.Windows.Forms.Timer(this.components);
            this.SetButtonPanel = new System.Windows.Forms.Panel();
            this.cmdArm = new System.Windows.Forms.Button();
            this.cmdSet = new System.Windows.Forms.Button();
            this.chkSyncNet = new System.Windows.Forms.CheckBox();
            this.Repeating = new System.Windows.Forms.CheckBox();
            this.AlarmResourcePanel = new System.Windows.Forms.Panel();
            this.MediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
            this.lblAlarmResource = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cmdSelectAlarmResource = new System.Windows.Forms.Button();
            this.AlarmSetPanel = new System.Windows.Forms.Panel();
            this.AlarmTime = new System.Windows.Forms.Label();
            this.lblSetFont = new System.Windows.Forms.Label();
            this.lblAlarm = new System.Windows.Forms.Label();
            this.TrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.TrayIconMenu = new System.Windows.Forms.ContextMenu();
            this.mnuShowClock = new System.Windows.Forms.MenuItem();
            this.mnuArmAlarm = new System.Windows.Forms.MenuItem();
            this.mnuStopAlarm = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.lblAlarm_Tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.ClockFrame.SuspendLayout();
            this.AlarmOffPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SetButtonPanel.SuspendLayout();
            this.AlarmResourcePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MediaPlayer)).BeginInit();
            this.AlarmSetPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ClockFrame
            // 
            this.ClockFrame.Controls.Add(this.ClockDisplay);
            this.ClockFrame.Dock = System.Windows.Forms.DockStyle.Top;
            this.ClockFrame.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ClockFrame.Location = new System.Drawing.Point(8, 8);
            this.ClockFrame.Name = "ClockFrame";
            this.ClockFrame.Size = new System.Drawing.Size(448, 88);
            this.ClockFrame.TabIndex = 0;
            this.ClockFrame.TabStop = false;
            // 
            // ClockDisplay
            // 
            this.ClockDisplay.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ClockDisplay.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ClockDisplay.Font = new System.Drawing.Font("Digital Readout", 48F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ClockDisplay.ForeColor = System.Drawing.Color.Lime;
            this.ClockDisplay.Location = new System.Drawing.Point(3, 21);
            this.ClockDisplay.Name = "ClockDisplay";
            this.ClockDisplay.Size = new System.Drawing.Size(442, 64);
            this.ClockDisplay.TabIndex = 0;
            this.ClockDisplay.Text = "12:00:00 AM";
            this.ClockDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AlarmOffPanel
            // 
            this.AlarmOffPanel.Controls.Add(this.AlarmOff);
            this.AlarmOffPanel.Controls.Add(this.panel2);
            this.AlarmOffPanel.Controls.Add(this.panel1);
            this.AlarmOffPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.AlarmOffPanel.DockPadding.All = 8;
            this.AlarmOffPanel.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.AlarmOffPanel.Location = new System.Drawing.Point(8, 96);
            this.AlarmOffPanel.Name = "AlarmOffPanel";
            this.AlarmOffPanel.Size = new System.Drawing.Size(448, 56);
            this.AlarmOffPanel.TabIndex = 1;
            // 
            // AlarmOff
            // 
            this.AlarmOff.BackColor = System.Drawing.SystemColors.ControlText;
            this.AlarmOff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AlarmOff.Enabled = false;
            this.AlarmOff.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.AlarmOff.Location = new System.Drawing.Point(80, 8);
            this.AlarmOff.Name = "AlarmOff";
            this.AlarmOff.Size = new System.Drawing.Size(288, 40);
            this.AlarmOff.TabIndex = 2;
            this.AlarmOff.Text = "Alarm Off";
            this.lblAlarm_Tooltip.SetToolTip(this.AlarmOff, "Click to stop alarm buzzer (when buzzing)");
            this.AlarmOff.Click += new System.EventHandler(this.AlarmOff_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ToggleView);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(368, 8);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(72, 40);
            this.panel2.TabIndex = 1;
            // 
            // ToggleView
            // 
            this.ToggleView.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ToggleView.Image = ((System.Drawing.Image)(resources.GetObject("ToggleView.Image")));
            this.ToggleView.Location = new System.Drawing.Point(24, 8);
            this.ToggleView.Name = "ToggleView";
            this.ToggleView.Size = new System.Drawing.Size(40, 32);
            this.ToggleView.TabIndex = 0;
            this.lblAlarm_Tooltip.SetToolTip(this.ToggleView, "Show/hide alarm settings (enable/disable window resizeability)");
            this.ToggleView.Click += new System.EventHandler(this.ToggleView_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.UpDownArrowPicture);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(8, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(72, 40);
            this.panel1.TabIndex = 0;
            // 
            // UpDownArrowPicture
            // 
            this.UpDownArrowPicture.Image = ((System.Drawing.Image)(resources.GetObject("UpDownArrowPicture.Image")));
            this.UpDownArrowPicture.Location = new System.Drawing.Point(8, 0);
            this.UpDownArrowPicture.Name = "UpDownArrowPicture";
            this.UpDownArrowPicture.Size = new System.Drawing.Size(24, 24);
            this.UpDownArrowPicture.TabIndex = 3;
            this.UpDownArrowPicture.TabStop = false;
            this.UpDownArrowPicture.Visible = false;
            // 
            // ClockTimer
            // 
            this.ClockTimer.Enabled = true;
            this.ClockTimer.Interval = 1000;
            this.ClockTimer.Tick += new System.EventHandler(this.ClockTimer_Tick);
            // 
            // SetButtonPanel
            // 
            this.SetButtonPanel.Controls.Add(this.cmdArm);
            this.SetButtonPanel.Controls.Add(this.cmdSet);
            this.SetButtonPanel.Controls.Add(this.chkSyncNet);
            this.SetButtonPanel.Controls.Add(this.Repeating);
            this.SetButtonPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.SetButtonPanel.Location = new System.Drawing.Point(360, 152);
            this.SetButtonPanel.Name = "SetButtonPanel";
            this.SetButtonPanel.Size = new System.Drawing.Size(96, 102);
            this.SetButtonPanel.TabIndex = 2;
            // 
            // cmdArm
            // 
            this.cmdArm.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmdArm.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmdArm.Location = new System.Drawing.Point(0, 72);
            this.cmdArm.Name = "cmdArm";
            this.cmdArm.Size = new System.Drawing.Size(96, 24);
            this.cmdArm.TabIndex = 2;
            this.cmdArm.Text = "Arm";
            this.lblAlarm_Tooltip.SetToolTip(this.cmdArm, "Turn alarm on/off");
            this.cmdArm.Click += new System.EventHandler(this.cmdArm_Click);
            // 
            // cmdSet
            // 
            this.cmdSet.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmdSet.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cmdSet.Location = new System.Drawing.Point(0, 48);
            this.cmdSet.Name = "cmdSet";
            this.cmdSet.Size = new System.Drawing.Size(96, 24);
            this.cmdSet.TabIndex = 1;
            this.cmdSet.Text = "Set";
            this.lblAlarm_Tooltip.SetToolTip(this.cmdSet, "Set time for alarm");
            this.cmdSet.Click += new System.EventHandler(this.cmdSet_Click);
            // 
            // chkSyncNet
            // 
            this.chkSyncNet.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkSyncNet.Location = new System.Drawing.Point(0, 24);
            this.chkSyncNet.Name = "chkSyncNet";
            this.chkSyncNet.Size = new System.Drawing.Size(96, 24);
            this.chkSyncNet.TabIndex = 3;
            this.chkSyncNet.Text = "Synchronize";
            this.lblAlarm_Tooltip.SetToolTip(this.chkSyncNet, "Synchronize with the current time on the Internet");
            this.chkSyncNet.CheckedChanged += new System.EventHandler(this.chkSyncNet_CheckedChanged);
            // 
            // Repeating
            // 
            this.Repeating.Dock = System.Windows.Forms.DockStyle.Top;
            this.Repeating.Location = new System.Drawing.Point(0, 0);
            this.Repeating.Name = "Repeating";
            this.Repeating.Size = new System.Drawing.Size(96, 24);
            this.Repeating.TabIndex = 0;
            this.Repeating.Text = "Repeating";
            this.lblAlarm_Tooltip.SetToolTip(this.Repeating, "Repeat alarm buzz / event every second");
            this.Repeating.CheckedChanged += new System.EventHandler(this.Repeating_CheckedChanged);
            // 
            // AlarmResourcePanel
            // 
            this.AlarmResourcePanel.Controls.Add(this.MediaPlayer);
            this.AlarmResourcePanel.Controls.Add(this.lblAlarmResource);
            this.AlarmResourcePanel.Controls.Add(this.panel3);
            this.AlarmResourcePanel.Controls.Add(this.cmdSelectAlarmResource);
            this.AlarmResourcePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.AlarmResourcePanel.DockPadding.All = 8;
            this.AlarmResourcePanel.Location = new System.Drawing.Point(8, 152);
            this.AlarmResourcePanel.Name = "AlarmResourcePanel";
            this.AlarmResourcePanel.Size = new System.Drawing.Size(352, 52);
            this.AlarmResourcePanel.TabIndex = 3;
            // 
            // MediaPlayer
            // 
            this.MediaPlayer.ContainingControl = this;
            this.MediaPlayer.Enabled = true;
            this.MediaPlayer.Location = new System.Drawing.Point(328, 8);
            this.MediaPlayer.Name = "MediaPlayer";
            this.MediaPlayer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("MediaPlayer.OcxState")));
            this.MediaPlayer.Size = new System.Drawing.Size(56, 32);
            this.MediaPlayer.TabIndex = 3;
            this.MediaPlayer.Visible = false;
            // 
            // lblAlarmResource
            // 
            this.lblAlarmResource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAlarmResource.Location = new System.Drawing.Point(52, 8);
            this.lblAlarmResource.Name = "lblAlarmResource";
            this.lblAlarmResource.Size = new System.Drawing.Size(292, 36);
            this.lblAlarmResource.TabIndex = 1;
            this.lblAlarmResource.Text = "Beep";
            this.lblAlarm_Tooltip.SetToolTip(this.lblAlarmResource, "Description of alarm buzzer settings");
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(44, 8);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(8, 36);
            this.panel3.TabIndex = 2;
            // 
            // cmdSelectAlarmResource
            // 
            this.cmdSelectAlarmResource.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmdSelectAlarmResource.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdSelectAlarmResource.Image = ((System.Drawing.Image)(resources.GetObject("cmdSelectAlarmResource.Image")));
            this.cmdSelectAlarmResource.Location = new System.Drawing.Point(8, 8);
            this.cmdSelectAlarmResource.Name = "cmdSelectAlarmResource";
            this.cmdSelectAlarmResource.Size = new System.Drawing.Size(36, 36);
            this.cmdSelectAlarmResource.TabIndex = 0;
            this.lblAlarm_Tooltip.SetToolTip(this.cmdSelectAlarmResource, "Click to set alarm buzzer");
            this.cmdSelectAlarmResource.Click += new System.EventHandler(this.cmdSelectAlarmResource_Click);
            // 
            // AlarmSetPanel
            // 
            this.AlarmSetPanel.Controls.Add(this.AlarmTime);
            this.AlarmSetPanel.Controls.Add(this.lblSetFont);
            this.AlarmSetPanel.Controls.Add(this.lblAlarm);
            this.AlarmSetPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.AlarmSetPanel.Location = new System.Drawing.Point(8, 204);
            this.AlarmSetPanel.Name = "AlarmSetPanel";
            this.AlarmSetPanel.Size = new System.Drawing.Size(352, 48);
            this.AlarmSetPanel.TabIndex = 4;
            // 
            // AlarmTime
            // 
            this.AlarmTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AlarmTime.Font = new System.Drawing.Font("Digital Readout", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.AlarmTime.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
            this.AlarmTime.Location = new System.Drawing.Point(80, 0);
            this.AlarmTime.Name = "AlarmTime";
            this.AlarmTime.Size = new System.Drawing.Size(216, 48);
            this.AlarmTime.TabIndex = 2;
            this.AlarmTime.Text = "12:00:00 AM";
            this.AlarmTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblAlarm_Tooltip.SetToolTip(this.AlarmTime, "The alarm time");
            // 
            // lblSetFont
            // 
            this.lblSetFont.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblSetFont.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblSetFont.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
            this.lblSetFont.Location = new System.Drawing.Point(296, 0);
            this.lblSetFont.Name = "lblSetFont";
            this.lblSetFont.Size = new System.Drawing.Size(56, 48);
            this.lblSetFont.TabIndex = 1;
            this.lblSetFont.Text = "FONT";
            this.lblSetFont.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.lblAlarm_Tooltip.SetToolTip(this.lblSetFont, "Set display settings");
            this.lblSetFont.Click += new System.EventHandler(this.lblSetFont_Click);
            this.lblSetFont.MouseEnter += new System.EventHandler(this.lblSetFont_MouseEnter);
            this.lblSetFont.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lblSetFont_MouseUp);
            this.lblSetFont.MouseLeave += new System.EventHandler(this.lblSetFont_MouseLeave);
            this.lblSetFont.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblSetFont_MouseDown);
            // 
            // lblAlarm
            // 
            this.lblAlarm.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblAlarm.Font = new System.Drawing.Font("Arial Narrow", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblAlarm.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(64)), ((System.Byte)(0)));
            this.lblAlarm.Location = new System.Drawing.Point(0, 0);
            this.lblAlarm.Name = "lblAlarm";
            this.lblAlarm.Size = new System.Drawing.Size(80, 48);
            this.lblAlarm.TabIndex = 0;
            this.lblAlarm.Text = "Alarm";
            this.lblAlarm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblAlarm_Tooltip.SetToolTip(this.lblAlarm, "Test alarm");
            this.lblAlarm.Click += new System.EventHandler(this.lblAlarm_Click);
            this.lblAlarm.MouseEnter += new System.EventHandler(this.lblAlarm_MouseEnter);
            this.lblAlarm.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lblAlarm_MouseUp);
            this.lblAlarm.MouseLeave += new System.EventHandler(this.lblAlarm_MouseLeave);
            this.lblAlarm.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblAlarm_MouseDown);
            // 
            // TrayIcon
            // 
            this.TrayIcon.ContextMenu = this.TrayIconMenu;
            this.TrayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("TrayIcon.Icon")));
            this.TrayIcon.Text = "Black Alarm Clock";
            this.TrayIcon.DoubleClick += new System.EventHandler(this.TrayIcon_DoubleClick);
            // 
            // TrayIconMenu
            // 
            this.TrayIconMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuShowClock,
            this.mnuArmAlarm,
            this.mnuStopAlarm,
            this.menuItem1,
            this.mnuExit});
            // 
            // mnuShowClock
            // 
            this.mnuShowClock.Index = 0;
            this.mnuShowClock.Text = "&Show Clock";
            this.mnuShowClock.Click += new System.EventHandler(this.mnuShowClock_Click);
            // 
            // mnuArmAlarm
            // 
            this.mnuArmAlarm.Index = 1;
            this.mnuArmAlarm.Text = "&Arm Alarm (Turn On)";
            this.mnuArmAlarm.Click += new System.EventHandler(this.mnuArmAlarm_Click);
            // 
            // mnuStopAlarm
            // 
            this.mnuStopAlarm.Index = 2;
            this.mnuStopAlarm.Text = "S&top Alarm";
            this.mnuStopAlarm.Click += new System.EventHandler(this.mnuStopAlarm_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            this.menuItem1.Text = "-";
            // 
            // mnuExit
            // 
            this.mnuExit.Index = 4;
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // Clock
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.BackColor = System.Drawing.SystemColors.ControlText;
            this.ClientSize = new System.Drawing.Size(464, 262);
            this.Controls.Add(this.AlarmSetPanel);
            this.Controls.Add(this.AlarmResourcePanel);
            this.Controls.Add(this.SetButtonPanel);
            this.Controls.Add(this.AlarmOffPanel);
            this.Controls.Add(this.ClockFrame);
            this.DockPadding.All = 8;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 184);
            this.Name = "Clock";
            this.Text = "Black Alarm Clock";
            this.Resize += new System.EventHandler(this.Clock_Resize);
            this.Load += new System.EventHandler(this.Clock_Load);
            this.Closed += new System.EventHandler(this.Clock_Closed);
            this.ClockFrame.ResumeLayout(false);
            this.AlarmOffPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.SetButtonPanel.ResumeLayout(false);
            this.AlarmResourcePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MediaPlayer)).EndInit();
            this.AlarmSetPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Switches between the full window and a small fixed-size view, and records the choice in
        /// Settings.SmallView so Clock_Load can restore it. The current border style tells which
        /// view is showing: FixedSingle means the small view.
        /// </summary>
        private void ToggleView_Click(object sender, System.EventArgs e)
        {
            if (this.FormBorderStyle==FormBorderStyle.FixedSingle)
            {
                // ToggleViewImage runs in both branches, so the button image changes with every
                // switch.
                ToggleViewImage();
                this.Height = RestoreHeight;
                this.FormBorderStyle = FormBorderStyle.Sizable;
                //store in XML config
                Settings.SmallView = false;
            }
            else
            {
                ToggleViewImage();
                // Saves the current height first, so a window the user resized comes back at that
                // height when leaving the small view.
                RestoreHeight = this.Height;
                // The form's MinimumSize height, the smallest allowed size, where only the clock and
                // the Alarm Off row fit.
                this.Height = this.MinimumSize.Height;
                // The fixed border stops resizing in the small view; the other branch sets Sizable
                // again.
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                //store in XML config
                Settings.SmallView = true;
            }
        }

        /// <summary>
        /// UpDownArrowPicture is never shown; it only holds the second image. Swapping the two on
        /// every call makes the button alternate between them.
        /// </summary>
        private void ToggleViewImage()
        {
            Image Temp = ToggleView.Image;

            ToggleView.Image = UpDownArrowPicture.Image;
            UpDownArrowPicture.Image = Temp;
        }

        /// <summary>
        /// Check to see if the alarm time has come since the previous check
        /// </summary>
        private void CheckAlarmTime()
        {
            // The alarm fires on the first tick at or after its time, so a tick that skips a
            // second, for example under load, does not miss it.
            DateTime dtm = DateTime.Now;
            // Reading the old value before overwriting it makes each check cover the span (last,
            // now]. For example, with last at 06:59:59.9 and now at 07:00:00.9, an alarm at
            // 07:00:00 is found once, and the next tick starts from 07:00:00.9. LastAlarmCheck
            // starts at construction time, so alarm times before the form existed do not fire.
            DateTime last = LastAlarmCheck;
            LastAlarmCheck = dtm;
            // In date mode the alarm falls on its own date and time, year included.
            if (Settings.SpecifyDate)
            {
                //check the date and time
                if (last < Settings.AlarmDateTime && Settings.AlarmDateTime <= dtm)
                {
                    // As in daily mode, a disarmed alarm writes false here. UpdateView disarms a
                    // date alarm whose time has passed.
                    Settings.Buzzing = Settings.Armed;
                }
            }
            else
            {
                //check the time: its latest occurrence, today or yesterday
                DateTime alarm = dtm.Date + Settings.AlarmDateTime.TimeOfDay;
                // Picks the most recent occurrence that is not later than now. At 07:00:01 with an
                // alarm at 07:00:00, today's occurrence is kept and fires if the previous check
                // was before it. At 06:30, today's 07:00 is still ahead, so yesterday's 07:00 is
                // used; the previous check already passed it, so nothing fires. An alarm at
                // 23:59:59.5 first checked at 00:00:00.4 still fires, because yesterday's
                // occurrence lies after the last check.
                if (alarm > dtm)
                    alarm = alarm.AddDays(-1);
                if (last < alarm)
                {
                    // In daily mode a disarmed alarm writes false here, so the alarm's time
                    // clears Buzzing rather than starting it.
                    Settings.Buzzing = Settings.Armed;
                }
            }
        }

        /// <summary>
        /// Runs once per second on the UI thread, and the order matters. The counter is incremented
        /// before UpdateTime compares it with 3600. CheckAlarmTime sets Buzzing before the menu and
        /// BuzzTick read it, so a due alarm starts buzzing on the same tick.
        /// </summary>
        private void ClockTimer_Tick(object sender, System.EventArgs e)
        {
            SyncCounter++;
            UpdateTime();
            CheckAlarmTime();

            // Stop Alarm in the tray menu is usable only while the alarm is buzzing.
            mnuStopAlarm.Enabled = Settings.Buzzing;

            // Keeps the tray menu's arm item label in step with Armed, whether Armed was changed
            // by the button, the menu, or UpdateView disarming a date alarm whose time has passed.
            if (!Settings.Armed && mnuArmAlarm.Text != "Arm Alarm (Turn On)")
            {
                mnuArmAlarm.Text = "&Arm Alarm (Turn On)";
            }
            else if (Settings.Armed && mnuArmAlarm.Text != "Disarm Alarm (Turn Off)")
            {
                mnuArmAlarm.Text = "&Disarm Alarm (Turn Off)";
            }

            // While Buzzing stays true, BuzzTick runs on every tick. StopAlarm clears it when
            // reached through the Alarm Off button, the tray menu or a canceled error box; a
            // disarmed alarm reaching its time in CheckAlarmTime also clears it.
            if (Settings.Buzzing)
            {
                BuzzTick();
            }
        }

        /// <summary>
        /// Update the clock display and various displays related to the alarm settings
        /// </summary>
        public void UpdateView()
        {
            //update main clock and display
            UpdateTime();

            //show alarm time
            if (Settings.SpecifyDate)
            {
                // Date mode shows the date and the short time; daily mode, below, shows the long
                // time with seconds.
                AlarmTime.Text = Settings.AlarmDateTime.ToShortDateString() + " " + Settings.AlarmDateTime.ToShortTimeString();
                // A date alarm in the past can never fall due again, so it is disarmed here. This
                // also undoes arming a past date alarm, because cmdArm_Click calls UpdateView
                // right after toggling. For example, with the date set to yesterday, clicking Arm
                // sets Armed to true and this line sets it back to false.
                if (Settings.AlarmDateTime < DateTime.Now)
                {
                    Settings.Armed = false;
                }
            }
            else
            {
                AlarmTime.Text = Settings.AlarmDateTime.ToLongTimeString();
            }

            //uiset color
            if (Settings.Armed)
            {
                // A bright alarm time means armed and a dim one means disarmed; the button caption
                // names the opposite action.
                AlarmTime.ForeColor = Settings.AlarmSettingsFont.BrightColor;
                cmdArm.Text = "Disarm";
            }
            else
            {
                AlarmTime.ForeColor = Settings.AlarmSettingsFont.DimColor;
                cmdArm.Text = "Arm";
            }

            lblAlarm.ForeColor = Settings.MiscDisplayFont.DimColor;

            //show alarm type settings
            switch (Settings.BuzzType)
            {
                // Each alarm type sets the label text, the select button's icon from an embedded
                // resource, and whether Repeating can be changed. Sound types allow repeating.
                // Session actions and Exe act once per buzz in BuzzTick, so the checkbox is
                // disabled for them.
                case AlarmType.Beep:
                    lblAlarmResource.Text = "Beep";
                    cmdSelectAlarmResource.Image = ((Icon)ResUtil.GetEmbeddedResource("Resources/beep.ico")).ToBitmap();
                    Repeating.Enabled = true;
                    break;

                case AlarmType.ExternalSoundFile:
                    lblAlarmResource.Text = "Play file: " + Settings.AlarmResource;
                    cmdSelectAlarmResource.Image = ((Icon)ResUtil.GetEmbeddedResource("Resources/soundfile.ico")).ToBitmap();
                    Repeating.Enabled = true;
                    break;

                case AlarmType.AudioCD:
                    lblAlarmResource.Text = "Play audio CD";
                    cmdSelectAlarmResource.Image = ((Icon)ResUtil.GetEmbeddedResource("Resources/cd.ico")).ToBitmap();
                    Repeating.Enabled = true;
                    break;

                case AlarmType.Lockout:
                    lblAlarmResource.Text = "Lock out";
                    cmdSelectAlarmResource.Image = ((Icon)ResUtil.GetEmbeddedResource("Resources/shutdown.ico")).ToBitmap();
                    Repeating.Enabled = false;
                    break;

                case AlarmType.Logoff:
                    lblAlarmResource.Text = "Log off";
                    cmdSelectAlarmResource.Image = ((Icon)ResUtil.GetEmbeddedResource("Resources/shutdown.ico")).ToBitmap();
                    Repeating.Enabled = false;
                    break;

                case AlarmType.Restart:
                    lblAlarmResource.Text = "Restart / Reboot";
                    cmdSelectAlarmResource.Image = ((Icon)ResUtil.GetEmbeddedResource("Resources/shutdown.ico")).ToBitmap();
                    Repeating.Enabled = false;
                    break;

                case AlarmType.Shutdown:
                    lblAlarmResource.Text = "Shut down";
                    cmdSelectAlarmResource.Image = ((Icon)ResUtil.GetEmbeddedResource("Resources/shutdown.ico")).ToBitmap();
                    Repeating.Enabled = false;
                    break;

                case AlarmType.Exe:
                    // Shows only the text after the last backslash: "C:\Tools\wake.exe" becomes
                    // "wake.exe". With no backslash, LastIndexOf returns -1 and Substring(0) keeps
                    // the whole string.
                    lblAlarmResource.Text = "Execute " + Settings.AlarmResource.Substring(Settings.AlarmResource.LastIndexOf(@"\") + 1);
                    cmdSelectAlarmResource.Image = ((Icon)ResUtil.GetEmbeddedResource("Resources/exe.ico")).ToBitmap();
                    Repeating.Enabled = false;
                    break;

                case AlarmType.InternalSoundFile:
                    lblAlarmResource.Text = "Play file: " + Settings.AlarmResource;
                    cmdSelectAlarmResource.Image = ((Icon)ResUtil.GetEmbeddedResource("Resources/soundfile.ico")).ToBitmap();
                    Repeating.Enabled = true;
                    break;

                // Types with no case here, such as Script and Url, show "??" and leave the icon
                // and Repeating as they were.
                default:
                    lblAlarmResource.Text = "??";
                    break;
            }
        }

        /// <summary>
        /// Returns the bright color of MiscDisplayFont when armed, otherwise the dim color of
        /// AlarmSettingsFont.
        /// </summary>
        public Color lblAlarmColor
        {
            get
            {
                if (Settings.Armed) { return Settings.MiscDisplayFont.BrightColor; } else { return Settings.AlarmSettingsFont.DimColor; }
            }
        }

        /// <summary>
        /// update the main clock and notify icon
        /// </summary>
        public void UpdateTime()
        {
            // Called by both the timer and UpdateView, so the display and tray tooltip refresh at
            // once after a settings change, not only on the next tick.
            ClockDisplay.Text = DateTime.Now.ToLongTimeString();

            string tooltip = "Alarm: ";

            // Date mode puts the full date and time into the tooltip; daily mode puts only the
            // short time.
            if(Settings.SpecifyDate) {
                tooltip += Settings.AlarmDateTime.ToString();
            } else {
                tooltip += Settings.AlarmDateTime.ToShortTimeString();
            }

            tooltip += " [" + Settings.BuzzType.ToString() + "]";
            tooltip += "\r\nAlarm is currently ";
            if(Settings.Armed){
                tooltip += "ARMED.";
            }else{
                tooltip += "DISARMED.";
            }
  
            // NotifyIcon.Text throws for strings longer than 63 characters, so the tooltip is cut
            // to 63. With a long date and type name, the ARMED or DISARMED ending may be cut off.
            if(tooltip.Length>63) {
                        tooltip = tooltip.Substring(0,63);
                    }

            TrayIcon.Text = tooltip;  

            // Because the check lives here, a call to UpdateView can also trigger a sync. The
            // reset makes the next sync wait another 3600 ticks. While synchronization is off, the
            // counter keeps rising, so turning it back on syncs from the checkbox and again on the
            // next tick.
            if (SyncCounter >= 3600 && Settings.SynchronizeOnline)
            {
                SynchronizeOnline();
                SyncCounter = 0;
            }
            
        }

        public void SynchronizeOnline()
        {
            // Without a connection it returns silently. Any exception from the client shows a
            // warning box owned by the form, and the clock keeps running. The caller still resets
            // the counter, so the next attempt comes about an hour later.
            if (Registration.IsConnectedToInternet)
            {
                try
                {
                    TimeSync.NTPClient myClient = new TimeSync.NTPClient("tick.usno.navy.mil");
                    myClient.Connect(true);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Could not synchronize", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// The hover and press handlers give the Alarm label button-like feedback: bright on hover
        /// and release, dim while pressed or after the pointer leaves.
        /// </summary>
        private void lblAlarm_MouseEnter(object sender, System.EventArgs e)
        {
            lblAlarm.ForeColor = Settings.MiscDisplayFont.BrightColor;
        }

        private void lblAlarm_MouseLeave(object sender, System.EventArgs e)
        {
            lblAlarm.ForeColor = Settings.MiscDisplayFont.DimColor;
        }

        private void lblAlarm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            lblAlarm.ForeColor = Settings.MiscDisplayFont.DimColor;
        }

        private void lblAlarm_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            lblAlarm.ForeColor = Settings.MiscDisplayFont.BrightColor;
        }

        /// <summary>
        /// Gives the FONT label the same hover and press feedback as the Alarm label.
        /// </summary>
        private void lblSetFont_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            lblSetFont.ForeColor = Settings.MiscDisplayFont.DimColor;
        }

        private void lblSetFont_MouseEnter(object sender, System.EventArgs e)
        {
            lblSetFont.ForeColor = Settings.MiscDisplayFont.BrightColor;
        }

        private void lblSetFont_MouseLeave(object sender, System.EventArgs e)
        {
            lblSetFont.ForeColor = Settings.MiscDisplayFont.DimColor;
        }

        private void lblSetFont_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            lblSetFont.ForeColor = Settings.MiscDisplayFont.BrightColor;
        }

        /// <summary>
        /// Tests the alarm with the current type. Buzzing is set, so later ticks keep buzzing until
        /// stopped, and BuzzTick runs now instead of on the next tick. For Restart, Shutdown,
        /// Lockout and Logoff this opens the same confirmation dialog as a real alarm.
        /// </summary>
        private void lblAlarm_Click(object sender, System.EventArgs e)
        {
            Settings.Buzzing = true;
            BuzzTick();
        }

        private void lblSetFont_Click(object sender, System.EventArgs e)
        {
            lblSetFont.ForeColor = Settings.AlarmSettingsFont.DimColor;
            ShowFontSettings();
        }

        /// <summary>
        /// Also reached from the tray menu. UpdateView then refreshes color and caption, and may at
        /// once disarm a date alarm whose time has passed.
        /// </summary>
        private void cmdArm_Click(object sender, System.EventArgs e)
        {
            Settings.Armed = !(Settings.Armed);
            UpdateView();
        }

        public void ShowFontSettings()
        {
            FontSettingsForm ofrm = new FontSettingsForm();
            // Any result other than Cancel, not only OK, reapplies all fonts and colors.
            if (ofrm.ShowDialog(this) != System.Windows.Forms.DialogResult.Cancel)
            {
                ResetColors();
            }
        }

        /// <summary>
        /// Show the dialog for changing the alarm date/time display window
        /// </summary>
        public void ShowAlarmTimeSettings()
        {
            //show dialog
            AlarmTimeSelect ofrm = new AlarmTimeSelect(this);

            bool success = false;

            // After any exception from showing the dialog, reading its values or UpdateView, the
            // same dialog instance is shown again so the user can correct the entry. Only Cancel
            // or a pass without an exception ends the loop.
            while (!success)
            {
                try
                {
                    if (ofrm.ShowDialog(this) != System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Both values are stored before UpdateView, so its date-mode disarming
                        // sees the new time and mode together.
                        Settings.AlarmDateTime = ofrm.SelectedTime;
                        Settings.SpecifyDate = ofrm.UseDate;
                        //update color
                        UpdateView();
                    }
                    success = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    success = false;
                }
            }
        }

        /// <summary>
        /// Show the dialog for changing the alarm type
        /// </summary>
        public void ShowAlarmTypeSettings()
        {
            AlarmTypeSelect ofrm = new AlarmTypeSelect(this);
            // This method writes nothing to Settings itself; after a non-Cancel result it only
            // refreshes the display.
            if (ofrm.ShowDialog(this) != System.Windows.Forms.DialogResult.Cancel)
            {
                //update color
                UpdateView();
            }
        }
        #region Play music
        /// <summary>
        /// Ends a buzz started from any source and resets the alarm UI to its idle look.
        /// </summary>
        public void StopAlarm()
        {
            //stop music
            try
            {
                // Exceptions from the player are swallowed so the reset below always runs,
                // including for types that never started playback.
                MediaPlayer.Ctlcontrols.stop();
            }
            catch
            { //ignore exceptions; just stop playback
            }


            Settings.Buzzing = false;
            AlarmOff.Enabled = false;
            // Clearing Buzzed makes the next buzz start with first-tick handling again: the window
            // comes forward and one-shot actions run.
            Buzzed = false;
            AlarmOff.BackColor = this.BackColor;
            AlarmOff.FlatStyle = FlatStyle.Standard;
            TopMost = false;
        }

        private void CenterScreen()
        {
            CenterToScreen();
        }

        /// <summary>
        /// Called on every tick while buzzing, and once directly from lblAlarm_Click.
        /// </summary>
        public void BuzzTick()
        {
            // First tick only: centers the window, makes it visible and unminimized, then sets
            // TopMost to true and back to false. This raises it above other windows without
            // keeping it there.
            if (!Buzzed)
            {
                CenterScreen();

                //show
                if (!Visible) { Visible = true; }
                if (WindowState == FormWindowState.Minimized) { WindowState = FormWindowState.Normal; }
                TopMost = true;
                TopMost = false;
                Focus();
            }

            //set AlarmOff UI
            AlarmOff.Enabled = true;
            // Alternating the colors on each call gives a one-second flash while the alarm buzzes.
            AlarmOffColorToggle = !AlarmOffColorToggle;
            if (AlarmOffColorToggle)
            {
                AlarmOff.BackColor = Settings.MiscDisplayFont.BrightColor;
                AlarmOff.ForeColor = Settings.MiscDisplayFont.DimColor;
            }
            else
            {
                AlarmOff.BackColor = this.BackColor;
                AlarmOff.ForeColor = this.ForeColor;
            }
            AlarmOff.Focus();

            //play sounds
            try
            {
                ShutDownForm ofrm;
                switch (Settings.BuzzType)
                {
                    #region beep

                    case AlarmType.Beep:
                        // The pattern for repeatable types: act on the first tick, and on later
                        // ticks only when Repeating is on.
                        if (!Buzzed || (Buzzed && Settings.Repeating))
                        {
                            Interaction.Beep();
                        }
                        break;

                    #endregion

                    #region external exe

                    case AlarmType.Exe:
                        if (!Buzzed)
                        {
                            // Runs once per buzz, passing the resource path as both the file to
                            // start and its argument string.
                            System.Diagnostics.Process.Start(Settings.AlarmResource, Settings.AlarmResource);
                        }
                        break;

                    #endregion

                    #region external sound file

                    case AlarmType.ExternalSoundFile:
                        if (!Buzzed || (Buzzed && Settings.Repeating))
                        {
                            // Starts the file only when the player is in one of the idle states
                            // listed. While playing, paused or in any unlisted state nothing
                            // happens, so a repeating alarm restarts the file after it ends rather
                            // than every second.
                            switch (MediaPlayer.playState)
                            {
                                case WMPPlayState.wmppsTransitioning:
                                    //nothing
                                    break;

                                case WMPPlayState.wmppsUndefined:
                                case WMPPlayState.wmppsMediaEnded:
                                case WMPPlayState.wmppsReady:
                                case WMPPlayState.wmppsStopped:
                                case WMPPlayState.wmppsWaiting:
                                    // Clearing first leaves the playlist holding just the alarm
                                    // file.
                                    MediaPlayer.currentPlaylist.clear();
                                    MediaPlayer.currentPlaylist.appendItem(MediaPlayer.newMedia(Settings.AlarmResource));
                                    MediaPlayer.Ctlcontrols.play();
                                    break;
                            }
                        }
                        break;

                    #endregion

                    #region CD

                    case AlarmType.AudioCD:
                        if (!Buzzed || (Buzzed && Settings.Repeating))
                        {
                            switch (MediaPlayer.playState)
                            {
                                case WMPPlayState.wmppsTransitioning:
                                    //nothing
                                    break;

                                case WMPPlayState.wmppsUndefined:
                                case WMPPlayState.wmppsMediaEnded:
                                case WMPPlayState.wmppsReady:
                                case WMPPlayState.wmppsStopped:
                                case WMPPlayState.wmppsWaiting:
                                    // Plays the playlist of the first CD drive in the player's CD
                                    // collection.
                                    MediaPlayer.currentPlaylist = MediaPlayer.cdromCollection.Item(0).Playlist;
                                    MediaPlayer.Ctlcontrols.play();
                                    break;
                            }
                        }
                        break; 
                    #endregion

                    #region wav file in this dll 

                    case AlarmType.InternalSoundFile:
                        if (!Buzzed || (Buzzed && Settings.Repeating))
                        {
                            ResUtil.PlayInternalSound(Settings.AlarmResource);
                        }
                        break;

                    #endregion

                    #region restart

                    case AlarmType.Restart:
                        if (!Buzzed)
                        {
                            // Buzzed is set before the modal dialog, because timer ticks keep
                            // arriving during ShowDialog and call BuzzTick again; those calls see
                            // Buzzed and skip the dialog. Canceling skips the restart, but Buzzing
                            // stays on until the alarm is stopped.
                            Buzzed = true;

                            ofrm = new ShutDownForm();
                            ofrm.Text = "Restarting";
                            ofrm.Message = "The system is restarting.";

                            if (ofrm.ShowDialog(this) != DialogResult.Cancel)
                            {
                                ExitWindows.Restart();
                            }
                        }
                        break;

                    #endregion

                    #region run script

                    case AlarmType.Script:
                        if (!Buzzed || (Buzzed && Settings.Repeating))
                        {
                            // Starts the script again on each tick when Repeating is on.
                            RunScript(Settings.AlarmResource);
                        }
                        break;

                    #endregion

                    #region shutdown

                    case AlarmType.Shutdown:
                        if (!Buzzed)
                        {
                            Buzzed = true;

                            ofrm = new ShutDownForm();
                            ofrm.Text = "Shutting Down";
                            ofrm.Message = "The system is shutting down.";

                            if (ofrm.ShowDialog(this) != DialogResult.Cancel)
                            {
                                ExitWindows.Shutdown();
                            }
                        }
                        break;

                    #endregion

                    #region lockout

                    case AlarmType.Lockout:
                        if (!Buzzed)
                        {
                            Buzzed = true;

                            ofrm = new ShutDownForm();
                            ofrm.Text = "Locking Out";
                            ofrm.Message = "The system is locking you out.";

                            if (ofrm.ShowDialog(this) != DialogResult.Cancel)
                            {
                                ExitWindows.Lockout();
                            }
                        }
                        break;

                    #endregion

                    #region logoff

                    case AlarmType.Logoff:
                        //run once
                        if (!Buzzed)
                        {
                            Buzzed = true;

                            ofrm = new ShutDownForm();
                            ofrm.Text = "Logging Off";
                            ofrm.Message = "The system is logging you off.";

                            if (ofrm.ShowDialog(this) != DialogResult.Cancel)
                            {
                                ExitWindows.Logoff();
                            }
                        }
                        break;
                    #endregion

                    #region url

                    case AlarmType.Url:
                        if (!Buzzed || (Buzzed && Settings.Repeating))
                        {
                            // Opens the address through Explorer with a "URL:" prefix added in
                            // front of the stored resource.
                            System.Diagnostics.Process.Start("Explorer", "URL:" + Settings.AlarmResource);
                        }
                        break;
                        #endregion

                }
                // Set after every type, so later ticks count as repeats. If an exception skips
                // this line, Buzzed stays false and the next tick repeats the first-tick handling.
                Buzzed = true;
            }
            catch (Exception e)
            {
                //display error
                if (MessageBox.Show(this, e.Message, "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                {
                    // OK leaves Buzzing on, so the next tick tries again and can show the same
                    // error. Cancel stops the alarm.
                    StopAlarm();
                }
            }
        }
        #endregion

        private void cmdSet_Click(object sender, System.EventArgs e)
        {
            ShowAlarmTimeSettings();
        }

        private void cmdSelectAlarmResource_Click(object sender, System.EventArgs e)
        {
            ShowAlarmTypeSettings();
        }

        private void AlarmOff_Click(object sender, System.EventArgs e)
        {
            StopAlarm();
        }

        public void RunScript(string scriptfile)
        {
            // Given only a file name, Process.Start lets the shell open the file through its file
            // association.
            System.Diagnostics.Process.Start(scriptfile);
        }

        private void Repeating_CheckedChanged(object sender, System.EventArgs e)
        {
            // Skips the write while LoadSettings is setting the checkbox from the saved value.
            if (!loading)
            {
                Settings.Repeating = Repeating.Checked;
            }
        }

        public void LoadSettings()
        {
            loading = true;
            if (File.Exists(SettingsFilePath))
            {
                // The type and default namespace match the serializer in SaveSettings, so a saved
                // file reads back.
                XmlSerializer ser1 = new XmlSerializer(typeof(AlarmSettings), @"AllaFen.Applications.BlackAlarmClock2");
                using (FileStream fs1 = new FileStream(SettingsFilePath, FileMode.Open))
                {
                    Settings = (AlarmSettings)ser1.Deserialize(fs1);
                    // Passes this form to the deserialized settings; the no-file path below passes
                    // it through the constructor instead.
                    Settings.SetOwner(this);
                    fs1.Close();
                }
            }
            else
            {
                Settings = new AlarmSettings(this);
            }

            // These assignments raise CheckedChanged, which the loading flag keeps from writing
            // back or syncing.
            Repeating.Checked = Settings.Repeating;
            chkSyncNet.Checked = Settings.SynchronizeOnline;
            loading = false;
        }

        public void SaveSettings()
        {
            try
            {
                // The old file is removed first, because FileMode.CreateNew fails when the file
                // already exists.
                File.Delete(SettingsFilePath);
                XmlSerializer ser1 = new XmlSerializer(typeof(AlarmSettings), @"AllaFen.Applications.BlackAlarmClock2");
                MiscUtil.CreatePath(MiscUtil.GetFileDir(SettingsFilePath));
                FileStream fs1 = new FileStream(SettingsFilePath, FileMode.CreateNew, FileAccess.Write);
                ser1.Serialize(fs1, Settings);
                fs1.Close();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }

        public void ResetColors()
        {
            // MiscDisplayFont2 supplies the dim color as background and the bright color as
            // foreground. Later lines copy the form's colors into other controls, so these three
            // must come first.
            this.BackColor = Settings.MiscDisplayFont2.DimColor;
            this.ForeColor = Settings.MiscDisplayFont2.BrightColor;
            this.Font = Settings.MiscDisplayFont2.Font;

            ClockDisplay.Font = Settings.MainClockFont.Font;
            ClockDisplay.ForeColor = Settings.MainClockFont.BrightColor;
            ClockDisplay.BackColor = this.BackColor;

            ClockFrame.BackColor = this.BackColor;
            ClockFrame.ForeColor = this.ForeColor;

            // The font family comes from settings, while the sizes 24, 18, 14.25 and 8.25 stay at
            // the designer's values.
            AlarmOff.Font = new Font(Settings.MiscDisplayFont.Font.FontFamily, 24F);
            AlarmOff.BackColor = this.BackColor;
            AlarmOff.ForeColor = this.ForeColor;

            AlarmTime.Font = Settings.AlarmSettingsFont.Font;
            lblSetFont.Font = new Font(Settings.MiscDisplayFont2.Font.FontFamily, 8.25F, FontStyle.Bold);
            lblSetFont.ForeColor = Settings.AlarmSettingsFont.DimColor;
            lblAlarm.Font = new Font(Settings.MiscDisplayFont2.Font.FontFamily, 18F, FontStyle.Bold);
            lblAlarm.ForeColor = Settings.AlarmSettingsFont.DimColor;

            // Uses the same armed and disarmed colors as UpdateView.
            if (Settings.Armed) { AlarmTime.ForeColor = Settings.AlarmSettingsFont.BrightColor; } else { AlarmTime.ForeColor = Settings.AlarmSettingsFont.DimColor; }

            lblAlarmResource.Font = this.Font;
            Repeating.Font = Settings.MiscDisplayFont.Font;
            Repeating.ForeColor = Settings.AlarmSettingsFont.BrightColor;
            chkSyncNet.Font = Settings.MiscDisplayFont.Font;
            chkSyncNet.ForeColor = Settings.AlarmSettingsFont.BrightColor;

            cmdSet.Font = new Font(Settings.MiscDisplayFont.Font.FontFamily, 14.25F, FontStyle.Bold);
            cmdSet.ForeColor = Settings.AlarmSettingsFont.BrightColor;
            cmdArm.Font = new Font(Settings.MiscDisplayFont.Font.FontFamily, 14.25F, FontStyle.Bold);
            cmdArm.ForeColor = Settings.AlarmSettingsFont.BrightColor;

        }


        /// <summary>
        /// Settings must load before ResetColors and UpdateView read them. The timer's ticks, which
        /// also read Settings, are processed only once the message loop runs after Load.
        /// </summary>
        private void Clock_Load(object sender, System.EventArgs e)
        {
            LoadSettings();
            ResetColors();
            UpdateView();
            // Calling the click handler, instead of setting state directly, keeps RestoreHeight,
            // the border, the button image and SmallView in step.
            if (Settings.SmallView) { ToggleView_Click(ToggleView, EventArgs.Empty); }
        }

        private void Clock_Resize(object sender, System.EventArgs e)
        {
            // Minimizing hides the window and shows the tray icon; ShowClock reverses both.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Visible = false;
                TrayIcon.Visible = true;
            }
        }

        private void ShowClock()
        {
            this.Visible = true;
            this.WindowState = FormWindowState.Normal;
            TrayIcon.Visible = false;
        }

        private void TrayIcon_DoubleClick(object sender, System.EventArgs e)
        {
            ShowClock();
        }

        private void Clock_Closed(object sender, System.EventArgs e)
        {
            // Saves settings whenever the form closes, including an exit from the tray menu.
            SaveSettings();
        }

        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            // ShowClock hides the tray icon before the form closes, so the icon does not stay
            // behind in the tray.
            ShowClock();
            this.Close();
        }

        private void mnuArmAlarm_Click(object sender, System.EventArgs e)
        {
            // Reuses the button's logic, so the menu and the Arm button toggle and refresh the
            // same way.
            cmdArm_Click(cmdArm, new EventArgs());
        }

        private void mnuShowClock_Click(object sender, System.EventArgs e)
        {
            ShowClock();
        }

        private void mnuStopAlarm_Click(object sender, System.EventArgs e)
        {
            // Takes the same path as the Alarm Off button.
            AlarmOff_Click(AlarmOff, new EventArgs());
        }

        private void chkSyncNet_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!loading)
            {
                Settings.SynchronizeOnline = chkSyncNet.Checked;
                // Turning the option on syncs at once instead of waiting for the counter in
                // UpdateTime.
                if (Settings.SynchronizeOnline) { SynchronizeOnline(); }
            }
        }
    }
}
