/*
 * Shows a top-most countdown that ends in DialogResult.OK, either when the user clicks Do It Now
 * or when the count, starting at 15, reaches zero; Cancel closes it with DialogResult.Cancel. The
 * timer is enabled in InitializeComponent, so it ticks once a second from construction, and the
 * text of lblCountdown itself holds the remaining count. On load the form flashes and beeps five
 * times.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using Microsoft.VisualBasic;
using Win32 = Microsoft.Win32;


namespace AllaFen.Applications.BlackAlarmClock2
{
	public class ShutDownForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdNow;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Label lblCountdown;
		private System.Windows.Forms.Timer ShutdownTimer;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor for ShutDownForm
		/// </summary>
		public ShutDownForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ShutDownForm));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblCountdown = new System.Windows.Forms.Label();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdNow = new System.Windows.Forms.Button();
			this.ShutdownTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(16, 16);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// lblMessage
			// 
			this.lblMessage.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMessage.Location = new System.Drawing.Point(56, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(248, 56);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = "The computer is shutting down.";
			// 
			// lblCountdown
			// 
			this.lblCountdown.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCountdown.Location = new System.Drawing.Point(56, 64);
			this.lblCountdown.Name = "lblCountdown";
			this.lblCountdown.Size = new System.Drawing.Size(232, 40);
			this.lblCountdown.TabIndex = 2;
			this.lblCountdown.Text = "15";
			this.lblCountdown.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(224, 112);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "Cancel";
			// 
			// cmdNow
			// 
			this.cmdNow.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdNow.Location = new System.Drawing.Point(144, 112);
			this.cmdNow.Name = "cmdNow";
			this.cmdNow.TabIndex = 4;
			this.cmdNow.Text = "Do It Now";
			this.cmdNow.Click += new System.EventHandler(this.cmdNow_Click);
			// 
			// ShutdownTimer
			// 
			this.ShutdownTimer.Enabled = true;
			this.ShutdownTimer.Interval = 1000;
			this.ShutdownTimer.Tick += new System.EventHandler(this.ShutdownTimer_Tick);
			// 
			// ShutDownForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(304, 139);
			this.Controls.Add(this.cmdNow);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.lblCountdown);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.pictureBox1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ShutDownForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Shutting Down";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.ShutDownForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The label text must stay an integer because each tick parses it: 15 becomes 14, and the
		/// tick that writes 0 calls cmdNow_Click, which closes the form with OK.
		/// </summary>
		private void ShutdownTimer_Tick(object sender, System.EventArgs e)
		{
			// Tick countdown
			this.lblCountdown.Text = (
				int.Parse(
					this.lblCountdown.Text) - 1).ToString();

			// Hit zero, shutdown
			if (int.Parse(this.lblCountdown.Text) <= 0)
				this.cmdNow_Click(this.cmdNow, new EventArgs());
		}

		/// <summary>
		/// read/write the message with which to display Computer is shutting down.
		/// </summary>
		public string Message
		{
			get { return this.lblMessage.Text;}
			set {this.lblMessage.Text = value;}
		}

		private void cmdNow_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Each of the five passes hides and shows the window with 50 ms pauses and a beep,
		/// blocking the UI thread for at least half a second; DoEvents lets each change paint.
		/// </summary>
		private void ShutDownForm_Load(object sender, System.EventArgs e)
		{
			Show();
			this.TopMost = true;
			Application.DoEvents();
			for (int i = 0; i < 5; i++)
			{
				Thread.Sleep(50);
				this.Hide();
				Application.DoEvents();
				Thread.Sleep(50);
				this.Show();
				Application.DoEvents();
				Interaction.Beep();
			}
		}
	}
}
