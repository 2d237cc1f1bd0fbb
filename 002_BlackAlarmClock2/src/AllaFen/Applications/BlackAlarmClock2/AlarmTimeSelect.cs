/*
 * A modal dialog for choosing the alarm time, as a time of day alone or on a given date. The
 * constructor fills the time box, date box and check box from the static Clock.Settings, so
 * Clock.Settings must already hold an AlarmSettings when the dialog is built. The check box keeps
 * the date box enabled only while it is checked. On Load the colours and font are taken from the
 * settings. After OK the caller reads UseDate and SelectedTime, which parse the text at that
 * moment.
 */
using System;
using System.Windows.Forms;

namespace AllaFen.Applications.BlackAlarmClock2
{
    /// <summary>
    /// Dialog for setting the alarm time, daily or on a given date.
    /// </summary>
    public class AlarmTimeSelect : Form
    {
        private Label lblTime;
        private TextBox txtTime;
        private CheckBox chkSpecifyDate;
        private TextBox txtDate;
        private Button cmdOK;
        private Button cmdCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        // constructor
        public AlarmTimeSelect(Clock ownerForm)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Filled here rather than on Load, so that a dialog shown again after a bad entry
            // keeps what was typed.
            txtTime.Text = Clock.Settings.AlarmDateTime.ToLongTimeString();
            // The date box is filled even for a daily alarm, so ticking the check box starts from
            // the stored date.
            txtDate.Text = Clock.Settings.AlarmDateTime.ToShortDateString();
            chkSpecifyDate.Checked = Clock.Settings.SpecifyDate;
            // Needed because setting Checked to false raises no CheckedChanged when the box is
            // already unchecked, so the handler alone would not set the date box's state.
            txtDate.Enabled = chkSpecifyDate.Checked;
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
            this.lblTime = new System.Windows.Forms.Label();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.chkSpecifyDate = new System.Windows.Forms.CheckBox();
            this.txtDate = new System.Windows.Forms.TextBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(8, 8);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(112, 20);
            this.lblTime.TabIndex = 0;
            this.lblTime.Text = "Alarm time:";
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(128, 8);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(128, 20);
            this.txtTime.TabIndex = 1;
            this.txtTime.Text = "";
            // 
            // chkSpecifyDate
            // 
            this.chkSpecifyDate.Location = new System.Drawing.Point(8, 40);
            this.chkSpecifyDate.Name = "chkSpecifyDate";
            this.chkSpecifyDate.Size = new System.Drawing.Size(112, 20);
            this.chkSpecifyDate.TabIndex = 2;
            this.chkSpecifyDate.Text = "Specify date";
            this.chkSpecifyDate.CheckedChanged += new System.EventHandler(this.chkSpecifyDate_CheckedChanged);
            // 
            // txtDate
            // 
            this.txtDate.Enabled = false;
            this.txtDate.Location = new System.Drawing.Point(128, 40);
            this.txtDate.Name = "txtDate";
            this.txtDate.Size = new System.Drawing.Size(128, 20);
            this.txtDate.TabIndex = 3;
            this.txtDate.Text = "";
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(120, 76);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(64, 24);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.Text = "OK";
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(192, 76);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(64, 24);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "Cancel";
            // 
            // AlarmTimeSelect
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Black;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(264, 108);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.txtDate);
            this.Controls.Add(this.chkSpecifyDate);
            this.Controls.Add(this.txtTime);
            this.Controls.Add(this.lblTime);
            this.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlarmTimeSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Alarm Time";
            this.Load += new System.EventHandler(this.AlarmTimeSelect_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The time, on the given date when UseDate is set; throws on text that is no time or
        /// date.
        /// </summary>
        public DateTime SelectedTime
        {
            get
            {
                // Only the time of day is kept from the time box, so "07:30:15" gives 07:30:15
                // whatever date DateTime.Parse would add; text that does not parse throws here.
                TimeSpan time = DateTime.Parse(txtTime.Text).TimeOfDay;
                if (UseDate)
                {
                    // Only the date part of the date box is used, so a date typed with a time
                    // still gets the time box's time of day.
                    return DateTime.Parse(txtDate.Text).Date + time;
                }
                // A daily alarm is put on today's date, even when that time has already passed
                // today.
                return DateTime.Today + time;
            }
        }

        public bool UseDate
        {
            get { return chkSpecifyDate.Checked; }
        }

        /// <summary>
        /// As in AlarmTypeSelect, the text boxes take the form's colors.
        /// </summary>
        public void ResetColors()
        {
            // The dialog's background and text colours come from MiscDisplayFont2, and its font
            // comes from MiscDisplayFont.
            BackColor = Clock.Settings.MiscDisplayFont2.DimColor;
            ForeColor = Clock.Settings.MiscDisplayFont2.BrightColor;
            Font = Clock.Settings.MiscDisplayFont.Font;

            // These run after the form's own colours are set, so the text boxes copy the new
            // values rather than the old ones.
            txtTime.BackColor = BackColor;
            txtTime.ForeColor = ForeColor;

            txtDate.BackColor = BackColor;
            txtDate.ForeColor = ForeColor;
        }

        private void AlarmTimeSelect_Load(object sender, EventArgs e)
        {
            // Running this on every Load means each showing of the dialog picks up the current
            // display settings.
            ResetColors();
        }

        private void chkSpecifyDate_CheckedChanged(object sender, EventArgs e)
        {
            txtDate.Enabled = chkSpecifyDate.Checked;
        }
    }
}
