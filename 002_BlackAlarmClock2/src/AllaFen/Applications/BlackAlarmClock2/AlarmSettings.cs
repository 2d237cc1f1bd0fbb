using System;
using System.Drawing;
using System.Xml.Serialization;

namespace AllaFen.Applications.BlackAlarmClock2
{
	/// <summary>
	/// The alarm and display settings of the clock, saved as XML by Clock.SaveSettings and read
	/// back by Clock.LoadSettings.
	/// </summary>
	public class AlarmSettings
	{
		private Clock owner;

		public bool SmallView = false;
		public bool SpecifyDate = false;
		/// <summary>
		/// The state of a ringing alarm; it is not saved.
		/// </summary>
		[XmlIgnore]
		public bool Buzzing = false;
		public bool Armed = false;
		public bool Repeating = false;
		public bool SynchronizeOnline = false;
		public DateTime AlarmDateTime = DateTime.Today;
		public AlarmType BuzzType = AlarmType.Beep;
		public string AlarmResource = "";
		public FontSettings MainClockFont;
		public FontSettings AlarmSettingsFont;
		public FontSettings MiscDisplayFont;
		public FontSettings MiscDisplayFont2;

		/// <summary>
		/// Used by XmlSerializer, which then fills every member from the file.
		/// </summary>
		public AlarmSettings()
		{
		}

		/// <summary>
		/// The defaults of the first start, as the designer gives the clock window. The clock font
		/// is 36pt, not the designer's 48pt, which does not fit the clock's label under Mono.
		/// </summary>
		public AlarmSettings(Clock owner)
		{
			SetOwner(owner);
			MainClockFont = new FontSettings(new Font("Digital Readout", 36F, FontStyle.Bold));
			AlarmSettingsFont = new FontSettings(new Font("Digital Readout", 24F, FontStyle.Bold));
			MiscDisplayFont = new FontSettings(owner.Font);
			MiscDisplayFont2 = new FontSettings(owner.Font);
			MiscDisplayFont2.DimColor = Color.Black;
			MiscDisplayFont2.BrightColor = Color.FromArgb(224, 224, 224);
		}

		public void SetOwner(Clock owner)
		{
			this.owner = owner;
		}
	}
}
