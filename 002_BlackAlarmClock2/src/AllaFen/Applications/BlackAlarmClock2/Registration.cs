/*
 * Decides whether the clock runs as a licensed copy or as a 30-day trial, and shows the purchase
 * prompt. IsRegistered reads an encoded license file beside the executable and, when online,
 * confirms its email and transaction id with a web service. The trial start is stored twice: in an
 * encoded .reg file beside the executable (FileDate) and in an encoded registry value under HKLM
 * (RegDate). CheckRegistration tries IsRegistered first, then lets CheckCorruptHaxx0red compare or
 * create the two dates before IsExpired measures the trial. ShowRegistrationDialog runs
 * RegistrationForm and, on a cancel after expiry, a one-time chain of prompts remembered by a
 * registry flag.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AllaFen.Applications.BlackAlarmClock2.AllaFenOnline.VerifyRegLib;
using Galvirel;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Diagnostics;

namespace AllaFen.Applications.BlackAlarmClock2
{
 public class Registration
	{
		public const string RegisterUrl = "http://www.northwind-labs.example/products.aspx#BlackAlarmClock";

		/// <summary>
		/// Win32 call that reports whether the machine has an Internet connection; the flags
		/// written to Description are not read here, and the reserved argument is passed as 0.
		/// </summary>
		[DllImport("wininet.dll") ]
		private static extern bool InternetGetConnectedState(out int Description,int ReservedValue);

		public Registration()
		{
		}

		/// <summary>
		/// True only when the .lic file decodes to a well-formed license with a non-empty
		/// transaction id. Only FileNotFoundException is caught here, so other failures reach the
		/// caller.
		/// </summary>
		public static bool IsRegistered
		{
			get
			{
				try
				{
					string file_name = Application.ExecutablePath + ".lic";
					if (!File.Exists(file_name))
						return false;
					StreamReader tr = File.OpenText(file_name);
					string lic = tr.ReadToEnd();
					tr.Close();
					lic = MiscUtil.ASCIIDecode(lic, 52);
					if (lic.Substring(4, 2) == "@@")
					{
						lic = lic.Substring(6);
						// Fields are taken by position 0 to 3, so the decoded text is expected to
						// hold at least four '|'-separated parts.
						string[] lic_parts = lic.Split('|');
						string email = lic_parts[0];
						string licensee = lic_parts[1];
						string regdate = lic_parts[2];
						string txn = lic_parts[3];
						// An empty transaction id is rejected at once, before any network check.
						if (txn != String.Empty)
						{
							// Without a connection the license is accepted as it stands; the
							// online path below runs only when InternetGetConnectedState reports a
							// connection.
							if (IsConnectedToInternet)
							{
								// Formatting and re-parsing the write time drops sub-second ticks,
								// so the comparison with the fixed date below works at
								// whole-second precision.
								DateTime last_write = 
									DateTime.Parse(File.GetLastWriteTimeUtc(file_name).ToString());
								bool is_lifetime = false;
								try 
								{
									// A write time equal to the fixed date decoded here marks a
									// license that was already confirmed online, so the service
									// call is skipped; a parse failure leaves is_lifetime false.
									if (last_write.Ticks ==  
										DateTime.Parse(MiscUtil.ASCIIDecode("Nbsdi!29-!3115!21;69;11!BN", 1),
										new System.Globalization.CultureInfo("en-us")).Ticks)
										is_lifetime = true;
								}
								catch {}
								if (is_lifetime)
									return true;

								// Starts true and is set back to true if the service call throws,
								// so only an explicit false from the service rejects the license.
								bool retVal=true;
								try 
								{
												retVal = 
													NetVerifyAccount(
														email, txn);
								}
								catch {retVal = true;}
								// After a successful check, the file's write time is stamped with
								// the same fixed date so that later runs take the is_lifetime
								// shortcut above; stamping failures are ignored.
								if (retVal)
								{
									try
									{
										File.SetLastWriteTimeUtc(file_name, 
											DateTime.Parse(MiscUtil.ASCIIDecode(
											"Nbsdi!29-!3115!21;69;11!BN", 1),
											new System.Globalization.CultureInfo("en-us")));
									}
									catch {}
								}
								return retVal;
							}
							else
								return true;
						}
						else
							return false;
					}
					else
						return false;
				}
				catch(FileNotFoundException fnfe)
				{
					fnfe = fnfe;
					return false;
				}
			}
		}


		/// <summary>
		/// Passes the product name, email and transaction id to VerifyReg.VerifyRegistration and
		/// returns its answer; any exception goes back to IsRegistered, which treats it as success.
		/// </summary>
		private static bool NetVerifyAccount(
			string email, string txn)
		{
			VerifyReg Reg = new VerifyReg();
			return Reg.VerifyRegistration("Black Alarm Clock 2",email, txn);
		}

		/// <summary>
		/// Determines whether connected to Internet.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if connected to Internet; otherwise, <c>false</c>.
		/// </value>
		internal static bool IsConnectedToInternet
		{
			get 
			{
				int connDesc;
				return InternetGetConnectedState(
					out connDesc,
					0
					);
			}
		}

		public static bool IsExpired
		{
			get
			{
				if (IsRegistered)
					return false;

				DateTime reg_date = RegDate;
				DateTime now = DateTime.Now;
				TimeSpan ts = now - reg_date;
				// The trial holds while the whole days between now and RegDate stay within 30
				// either way: 40 days after RegDate gives Days 40 and expires, 30 days 23 hours
				// truncates to 30 and does not, and a RegDate 31 days ahead also expires.
				if (ts.Days > 30 || ts.Days < -30)
					return true;
				return false;
			}
		}

		/// <summary>
		/// Returns true or throws UnregisteredException; it never returns false.
		/// </summary>
		internal static bool CheckRegistration()
		{
			if (IsRegistered)
				return true;

			// Must run before IsExpired because it may create or reset both stored dates, which a
			// first run needs before expiry can be measured.
			CheckCorruptHaxx0red();

			if (IsExpired)
				throw new UnregisteredException("This trial" +
					" version has expired. Please purchase the" +
					" product.");

			return true;
		}

		internal static void SaveRegistrationStatus()
		{
		}

		/// <summary>
		/// Writes the same moment to the file and to the registry, so the next comparison in
		/// CheckCorruptHaxx0red sees a zero difference.
		/// </summary>
		internal static void ResetDates()
		{
			DateTime now = DateTime.Now;
			FileDate = now;
			RegDate = now;
		}
		/// <summary>
		/// Makes sure that the trial dates haven't been tampered with.
		/// </summary>
		private static void CheckCorruptHaxx0red()
		{
			// With a .reg file present, a missing registry value is rebuilt from the file date,
			// and then the two dates must agree or the trial is refused.
			if (File.Exists(Application.ExecutablePath + ".reg"))
			{
				RegistryKey localKey = Registry.LocalMachine;
				RegistryKey softKey = 
					localKey.CreateSubKey(@"Software\Northwind Labs\Black Alarm Clock 2");
				try 
				{
					object haxx0r = softKey.GetValue("l33t_haxx0r",null);
					if (haxx0r == null) RegDate = FileDate;
					TimeSpan ts = RegDate - FileDate;
					// The allowed gap is 1e12 ticks either way, which is 100,000 seconds, about
					// 27.8 hours.
					if (ts.Ticks < -1000000000000l || ts.Ticks > 1000000000000l)
						throw new Exception("No match");
				}
				catch (Exception ex)
				{
					// Any exception in the block, including an unreadable or unparsable .reg file,
					// becomes UnregisteredException with the cause kept as InnerException.
					throw new UnregisteredException("Haxx0r! Or maybe you just had to do a system reinstall" +
						" recently. Oh well, bye.", ex);
				}
			}
			else
			{
				// Without a .reg file, a missing registry value or any failure while reading it
				// starts a new trial by writing both dates; an existing registry value is left as
				// it is.
				RegistryKey localKey = Registry.LocalMachine;
				RegistryKey softKey = localKey.CreateSubKey(@"Software\Northwind Labs\Black Alarm Clock 2");
				try
				{
					object o = softKey.GetValue("l33t_haxx0r", null);
					if (o == null)
						ResetDates();
				}
				catch(Exception ex)
				{
				    ex = ex;
					ResetDates();
				}
			}
		}

		/// <summary>
		/// Reads the whole .reg file, decodes it with key 33 and parses it in the current culture;
		/// a missing file or unparsable text throws to the caller.
		/// </summary>
		internal static DateTime FileDate
		{
			get
			{
				StreamReader reader = File.OpenText(Application.ExecutablePath + ".reg");
				string s = reader.ReadToEnd();
				reader.Close();
				return DateTime.Parse(MiscUtil.ASCIIDecode(s,33));
			}
			set
			{
				StreamWriter fileWriter = File.CreateText(Application.ExecutablePath + ".reg");
				// Stored in the current culture's default format, so only whole seconds survive,
				// and the value must be read back under the same culture to parse.
				fileWriter.Write(MiscUtil.ASCIIEncode(value.ToString(),33));
				fileWriter.Close();
			}
		}

		/// <summary>
		/// CreateSubKey opens the key or creates it, so even the getter can write to HKLM.
		/// </summary>
		internal static DateTime RegDate
		{
			get
			{
				RegistryKey localKey = Registry.LocalMachine;
				RegistryKey softKey = localKey.CreateSubKey(@"Software\Northwind Labs\Black Alarm Clock 2");
				// A missing value defaults to the current time encoded with the same key 32, and a
				// value that fails to decode or parse also yields now, so an absent or damaged
				// value reads as a trial that starts today.
				string regValue = softKey.GetValue("l33t_haxx0r",MiscUtil.ASCIIEncode(DateTime.Now.ToString(),32)).ToString();
				DateTime regdate;
				try
				{
					regdate = DateTime.Parse(MiscUtil.ASCIIDecode(regValue,32));
				}
				catch {regdate = DateTime.Now;}
				return regdate;
			}
			set
			{
				RegistryKey localKey = Registry.LocalMachine;
				RegistryKey softKey = localKey.CreateSubKey(@"Software\Northwind Labs\Black Alarm Clock 2");
				softKey.SetValue("l33t_haxx0r",MiscUtil.ASCIIEncode(value.ToString(),32));
			}
		}

		/// <summary>
		/// Thrown by CheckRegistration and CheckCorruptHaxx0red to stop an unlicensed run; the
		/// second constructor keeps the underlying failure as InnerException.
		/// </summary>
		public class UnregisteredException : Exception
		{
			public UnregisteredException(string Message)
				:base (Message)
			{}
			public UnregisteredException(string Message, Exception InnerException)
				:base (Message, InnerException)
			{}
		}

		#region Registration Dialog Stuff
		public static void ShowRegistrationDialog()
		{
			ShowRegistrationDialog("");
		}

		public static void ShowRegistrationDialog(string msg)
		{
			// Show an annoying registration box.
			RegistrationForm frm_reg = new RegistrationForm();
			// An empty or null msg keeps the form's built-in text.
			if (msg != "" && msg != null)
				frm_reg.Message = msg;
			
			// Application.Run runs a message loop until the form closes, so the code below runs
			// only after the dialog is gone.
			Application.Run(frm_reg);
			// Cancel is set when the form loads, so a close that does not go through Register
			// counts as a refusal.
			if (frm_reg.DialogResult == DialogResult.Cancel)
			{
				RegistryKey localKey = Registry.LocalMachine;
				RegistryKey softKey = localKey.CreateSubKey(@"Software\Northwind Labs\Black Alarm Clock 2");
				// The prompt chain runs only after the trial has expired and only while the flag
				// is missing or false; bool.Parse reads the stored True or False text.
				if (IsExpired && !bool.Parse(softKey.GetValue("Showed annoyance (muaahaahaa!!)", false).ToString()))
				{
					string annoying_msg = "Uhh.. you didn't click on Register. Don't you want to have" +
						" this wonderful, faithful clock for your desktop?";
					DialogResult dr = MessageBox.Show(annoying_msg, "?", 
						System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
					// Each Yes opens the purchase page through explorer.exe and returns before the
					// flag is written, so the chain can appear again on a later cancel; only a No
					// to every question reaches the end.
					if (dr == DialogResult.Yes)
					{
						annoying_msg = "Good.";					
						MessageBox.Show(annoying_msg);
						Process.Start("explorer.exe","URL:" + Registration.RegisterUrl);
						return;
					}
					else if (dr == DialogResult.No) 
					{
						annoying_msg = "Dang. You're, like, .. mean. What did Black Alarm Clock ever do to you? :(" +
							"\r\n\r\nPlease register?";
						dr = MessageBox.Show(annoying_msg, "!",
							MessageBoxButtons.YesNo);
						if (dr == DialogResult.Yes)
						{
							annoying_msg = "Good.";					
							MessageBox.Show(annoying_msg);
							Process.Start("explorer.exe","URL:" + Registration.RegisterUrl);
							return;
						}
						else
							annoying_msg = "Please?";
						dr = MessageBox.Show(annoying_msg, "Register?!",
							MessageBoxButtons.YesNo);
						if (dr == DialogResult.Yes)
						{
							annoying_msg = "Good.";					
							MessageBox.Show(annoying_msg);
							Process.Start("explorer.exe","URL:" + Registration.RegisterUrl);
							return;
						}
						else
							annoying_msg = "Yes?";
						dr = MessageBox.Show(annoying_msg, "Register?!",
							MessageBoxButtons.YesNo);
						if (dr == DialogResult.Yes)
						{
							annoying_msg = "YAAAAY!";	
							MessageBox.Show(annoying_msg);
							MessageBox.Show(annoying_msg);
							Process.Start("explorer.exe","URL:" + Registration.RegisterUrl);
							return;
						}
						else
							annoying_msg = "Did you click \"No\"?";
						dr = MessageBox.Show(annoying_msg, "CLICK \"YES\" TO REGISTER",
							MessageBoxButtons.YesNo);
						if (dr == DialogResult.Yes)
						{
							annoying_msg = "Aha!";		
							MessageBox.Show(annoying_msg);
							Process.Start("explorer.exe","URL:" + Registration.RegisterUrl);
							return;
						}
						else
							annoying_msg = "Aha, so yes, then?";
						dr = MessageBox.Show(annoying_msg, "?!",
							MessageBoxButtons.YesNo);
						if (dr == DialogResult.Yes)
						{
							annoying_msg = "YAAAAY!";		
							MessageBox.Show(annoying_msg);	
							Process.Start("explorer.exe","URL:" + Registration.RegisterUrl);
							return;
						}
						else
							annoying_msg = "Just for that I'm going to spam you with 500 messages.";
						MessageBox.Show(annoying_msg);
						annoying_msg = "And I'm going to install spyware on your computer!!!";
						MessageBox.Show(annoying_msg);
						annoying_msg = "And I'm going to monitor all of your credit card transactions!!!";
						MessageBox.Show(annoying_msg);
						annoying_msg = "Muaahahahahaa!!!";
						MessageBox.Show(annoying_msg);
						// The loop does nothing useful and only stalls the thread before the next
						// message box.
						for (long i = 0; i < 9999999; i++)
						{
							annoying_msg = "asdf";
							annoying_msg += "asdf";
						}
						annoying_msg = "A critical error occurred in Black Alarm Clock while attempting to access your bank account.\r\n\r\nThe instruction at 0x5f402181 referenced memory at 0x00000004, which is illegal. This may be due to unauthorized access to account information.";
						MessageBox.Show(annoying_msg, "Critical Error", 
							MessageBoxButtons.OK, MessageBoxIcon.Stop);
						annoying_msg = "Heh. *blush* Well I tried. I'll try again here in a minute...";
						MessageBox.Show(annoying_msg);
						annoying_msg = "Down to 494 messages!";
						MessageBox.Show(annoying_msg);
						annoying_msg = "Muaahahahahaa!!!";
						MessageBox.Show(annoying_msg);
						annoying_msg = "Muaahahahahaa!!!";
						MessageBox.Show(annoying_msg);
						annoying_msg = "Kidding. I didn't really try to access your bank account. (But I did install spyware. Ha! No, kidding.) I'm going now.";
						MessageBox.Show(annoying_msg);
						annoying_msg = "Bye.";
						MessageBox.Show(annoying_msg);
						annoying_msg = "Muaahahahahaa!!!";
						// Pauses four seconds before the last two boxes.
						System.Threading.Thread.Sleep(4000);
						MessageBox.Show(annoying_msg, "Black Alarm Clock");
						annoying_msg = "Kidding again. I won't ever do this to you again. Bye, for real.";
						MessageBox.Show(annoying_msg);
						localKey = Registry.LocalMachine;
						softKey = localKey.CreateSubKey(@"Software\Northwind Labs\Black Alarm Clock 2");
						// Setting the flag to true keeps the chain from running again on this
						// machine.
						softKey.SetValue("Showed annoyance (muaahaahaa!!)", true);
					}
				}	
			}
		}
		#endregion
	}

	/// <summary>
	/// Purchase prompt: Register marks the result OK and opens the purchase page, and Exit closes
	/// the form.
	/// </summary>
	public class RegistrationForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdRegister;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Default text for Message; ShowRegistrationDialog replaces it only with a non-empty
		/// string.
		/// </summary>
		private string str = "Now wasn't that so nice? If only all the world's alarm clocks were as simple as the Black Alarm Clock, there would be no more competition, and they would all look the same. Maybe all those little black alarm clocks in Wal-Mart's Electronics section should be transformed so that they work so great and easy as the Black Alarm Clock.\r\n\r\nWell I'm happy with my Black Alarm Clock. My Black Alarm Clock is my friend. I like to feed it treats and take it on long walks.\r\n\r\nYou should learn to fully appreciate the Black Alarm Clock. It has been so good for you. So faithful.\r\n\r\nPlease, send the creator just three measley dollars so that he can afford to keep using the Black Alarm Clock on his own desktop. God will be good to you. And your Black Alarm Clock, well, it has already proven faithful.";
		private System.Windows.Forms.Button cmdExit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RegistrationForm()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RegistrationForm));
			this.cmdRegister = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.cmdExit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cmdRegister
			// 
			this.cmdRegister.Location = new System.Drawing.Point(48, 240);
			this.cmdRegister.Name = "cmdRegister";
			this.cmdRegister.Size = new System.Drawing.Size(256, 32);
			this.cmdRegister.TabIndex = 0;
			this.cmdRegister.Text = "Register Now";
			this.cmdRegister.Click += new System.EventHandler(this.cmdRegister_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(344, 216);
			this.label1.TabIndex = 1;
			this.label1.Text = "Throw me a bone.  Registration is $3";
			// 
			// cmdExit
			// 
			this.cmdExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdExit.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.cmdExit.Location = new System.Drawing.Point(312, 240);
			this.cmdExit.Name = "cmdExit";
			this.cmdExit.Size = new System.Drawing.Size(40, 32);
			this.cmdExit.TabIndex = 2;
			this.cmdExit.Text = "Exit";
			this.cmdExit.Click += new System.EventHandler(this.cmdExit_Click);
			// 
			// RegistrationForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 278);
			this.Controls.Add(this.cmdExit);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmdRegister);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "RegistrationForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Register Black Alarm Clock";
			this.Load += new System.EventHandler(this.RegistrationForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void cmdRegister_Click(object sender, System.EventArgs e)
		{
			// Marking OK before opening the page lets ShowRegistrationDialog skip its prompt
			// chain.
			this.DialogResult = DialogResult.OK;
			Process.Start("Explorer.exe","URL:" +
				Registration.RegisterUrl);
		}

		/// <summary>
		/// Must be set before the form loads, because Load copies it into the label only once.
		/// </summary>
		public string Message
		{
			get
			{
				return str;
			}
			set
			{
				str = value;
			}
		}

		private void RegistrationForm_Load(object sender, System.EventArgs e)
		{
			// Cancel is the default result, replaced only by cmdRegister_Click.
			this.DialogResult = DialogResult.Cancel;
			this.label1.Text = this.Message;
		}

		private void cmdExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
