using System;
using System.Text;

namespace Galvirel
{
	/// <summary>
	/// Miscellaneous static helpers for conversions, file paths, dates and time zones.
	/// </summary>
	public class MiscUtil
	{
		
		/// <summary>
		/// One instance is shared by all callers. System.Random is not thread-safe, so concurrent
		/// use needs outside locking. The seed is the clock ticks cast to Int32.
		/// </summary>
		public static Random Random = new Random( (Int32) DateTime.Now.Ticks );

        /// <summary>
        /// Generates a random string with the given length
        /// </summary>
        /// <param name="length">Length of the string</param>
        /// <param name="nums">If true, digits are allowed as well as letters</param>
        /// <returns>Random string</returns>
        public static string RandomString(int length, bool nums)
        {
            string allowedChars;
            if (nums)
                allowedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            else
                allowedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            StringBuilder strOut = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                // The upper bound of Next is exclusive, so r covers every index: 0-61 with digits,
                // 0-51 without. A length of zero or below returns "".
                int r = Random.Next(0, allowedChars.Length);
                strOut.Append(allowedChars.Substring(r, 1));
            }
            return strOut.ToString();
        }

		/// <summary>
		/// Null gives false and booleans pass through. Strings follow the list below, and the
		/// listed numeric types are true unless zero. Type checks are exact, so sbyte, ushort,
		/// ulong, decimal, char and every other type give true, even when zero.
		/// </summary>
		public static bool CBln(object bln)
		{
			if (bln == null) return false;
			if (bln.GetType() == typeof(Boolean)) return (Boolean) bln;
			if (bln.GetType() == typeof(string)) 
			{
				//convert to bool
				string str = (string) bln;
				bool b = false;
				str = str.ToLower().Trim();
				try
				{
					b = Boolean.Parse(str);
				}
				catch { }
				// Boolean.Parse accepts "true" and "false" in any case. Any other string is false
				// unless it is one of the words below, so "no", "" and "false" give false.
				if (b == false)
				{
					//either try cast failed or the string was not a bool, either way evaluate for positive strings
					string strTrue = true.ToString().ToLower();
					// The comparison is on the lowered, trimmed text: "YES", " On " and "-1" are
					// true.
					if ( str == "true" || str == "t" || str == "1" || str == "-1" || str == "yes" || str == "y" || str == "on" || str == "enabled" || str == strTrue)
						b = true;
				}
				return b;
			}
			// Zero is detected through ToString, so 0, 0.0 and 0f give "0" and false, while 0.5
			// gives true.
			if (bln.GetType() == typeof(byte) || bln.GetType() == typeof(int) || bln.GetType() == typeof(uint) || bln.GetType() == typeof(long) || bln.GetType() == typeof(short) || bln.GetType() == typeof(double) || bln.GetType() == typeof(float))
			{
				//any numeric values: if not 0 then it's true, else it's false;
				if (bln.ToString() != "0") return true;
				return false;
			}
			//by default:
			return true;
		}

		/// <summary>
		/// Get the extension of a file
		/// </summary>
		/// <param name="filename">The full path to the file</param>
		/// <returns>The extension, with a dot (e.g. ".txt")</returns>
		public static string GetFileExtension(string filename)
		{
			// A name without a dot has no extension.
			if (filename.LastIndexOf(".") == -1)
				return "";
			string ext = filename.Substring(filename.LastIndexOf("."));
			// This returns "" when the last dot lies in a folder name, before the last backslash
			// or the last forward slash.
			if (filename.LastIndexOf(".") < filename.LastIndexOf("\\") || filename.LastIndexOf(".") < filename.LastIndexOf("/"))
				return "";
			return ext;
		}

		public static string GetFileExtension(string filename, bool excludeDot)
		{
			// Any exception, including one from a null or dotless name, yields "".
			try
			{
				string ext = filename.Substring(filename.LastIndexOf("."));
				if (filename.LastIndexOf(".") < filename.LastIndexOf("\\") || filename.LastIndexOf(".") < filename.LastIndexOf("/"))
					return "";
				// Only the leading dot is dropped: ".txt" becomes "txt".
				if (excludeDot && ext.IndexOf(".") == 0) ext = ext.Substring(1, ext.Length - 1);
				return ext;
			}
			catch
			{
				return "";
			}
		}

        /// <summary>
        /// Gets the containing directory of the file, based on the path
        /// </summary>
        /// <param name="filepath">Full path including filename</param>
        /// <returns>Directory, without a closing slash</returns>
        public static string GetFileDir( string filepath )
        {
            string filedir = filepath;
            // A path without separators is returned unchanged.
            if ( filepath.LastIndexOf("/") > -1 || filepath.LastIndexOf("\\") > -1 )
            {
                // The cut is at whichever separator comes last: "C:\a/b\c.txt" gives "C:\a/b", and
                // "C:\dir\" gives "C:\dir".
                if ( filepath.LastIndexOf("\\") > filepath.LastIndexOf("/") )
                    filedir = filepath.Substring(0, filepath.LastIndexOf("\\") );
                else
                    filedir = filepath.Substring(0, filepath.LastIndexOf("/") );
            }
            return filedir;
        }
		
		/// <summary>
		/// Creates a local path if it does not exist.
		/// </summary>
		/// <param name="path">The path that should be created if the directory doesn't exist</param>
		public static void CreatePath( string path )
		{
			//process is complicated by the fact that a nonexisting series of directories can't be auto-created
			//therefore we need to enumerate each directory level and check for each level's existence
			if ( System.IO.Directory.Exists(path)) return; //no point in double checking if it's already there
			// The split is on backslashes only; forward slashes stay inside a segment.
			char[] seps = { '\\' };
			string[] items = path.Split(seps);
			for (int x=0; x < items.Length; x++)
			{
				// Each level is rebuilt from the start: "C:\a\b" checks "C:", then "C:\a", then
				// "C:\a\b".
				string buildPath = "";
				for (int y=0; y < x; y++)
				{
					buildPath += items.GetValue(y) + "\\";
				}
				buildPath += items.GetValue(x);
				if (!System.IO.Directory.Exists(buildPath))
				{
					System.IO.Directory.CreateDirectory(buildPath);
				}
			}
		}

        /// <summary>
        /// Gets the current datetime, clientside, in 822 format (including an open-ended timezone)
        /// </summary>
        /// <returns>datetime, in 822-format string, includes open-ended timezone offset</returns>
        public static string GetCurrentDateString()
        {
			// This gives local time with the GMT marker replaced by the machine's current offset,
			// e.g. +0100.
			return (MiscUtil.DateToRFC822String(System.DateTime.Now, true));
		}

        /// <summary>
        /// Extract filename from a full path without validating filename
        /// </summary>
        /// <param name="path">File path</param>
        /// <returns>File name</returns>
        public static string GetFileName( string path )
        {
            return( GetFileName( path, false ) );
        }

        /// <summary>
        /// Extracts a valid filename from the given path. Validation optional, if chosen, returns empty string if file does not exist.
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="validate">Validate existence of file, return empty string if file not found</param>
        /// <returns>File name</returns>
        public static string GetFileName(string path, bool validate )
        {
            // Forward slashes count as separators here.
            path = path.Replace( "/", "\\" );
            if ( validate == true )
            {
                // Without a separator, LastIndexOf gives -1, so +1 returns the whole string.
                string returnStr = path.Substring( path.LastIndexOf( "\\" ) + 1 );
                if ( System.IO.File.Exists( path ) ) return( returnStr );
                return ( "" );
            }
            else
                return ( path.Substring( path.LastIndexOf( "\\" ) + 1 ) );
        }

        /// <summary>
        /// Converts a string to datetime
        /// </summary>
        /// <param name="dateTime">datetime text</param>
        /// <returns>datetime object</returns>
        public static DateTime ParseDateTime(string dateTime) {
			System.Globalization.CultureInfo usCulture = null;
			try 
			{
				usCulture = new System.Globalization.CultureInfo("en-US", false);
				// Each attempt uses AssumeUniversal with AdjustToUniversal, so text without an
				// offset is read as UTC and the result has Kind Utc. The order is en-US, then the
				// invariant culture, then the RFC 1123 fallback.
				return DateTime.Parse(dateTime, usCulture, 
					System.Globalization.DateTimeStyles.AssumeUniversal | 
					System.Globalization.DateTimeStyles.AdjustToUniversal |
					System.Globalization.DateTimeStyles.AllowWhiteSpaces);
			}
			catch (Exception)
			{
				// A null input throws ArgumentNullException from both parses. Only FormatException
				// reaches the fallback, so a null input propagates to the caller.
				try 
				{
					return DateTime.Parse(dateTime, System.Globalization.DateTimeFormatInfo.InvariantInfo, 
						System.Globalization.DateTimeStyles.AssumeUniversal | 
						System.Globalization.DateTimeStyles.AdjustToUniversal |
						System.Globalization.DateTimeStyles.AllowWhiteSpaces);
				}
				catch (FormatException e)
				{
					// The RFC 1123 pattern ends in the literal 'GMT'; replacing it with zzz makes
					// the pattern expect a numeric offset in that place.
					string parseFormat = usCulture.DateTimeFormat.RFC1123Pattern.Replace("'GMT'","zzz");
					try
					{
						try
						{
							usCulture = new System.Globalization.CultureInfo("en-US", false);
							// ParseExact without styles applies a parsed offset and converts to
							// local time. A hit here returns local time, while the earlier
							// attempts return UTC.
							return DateTime.ParseExact(dateTime, parseFormat, usCulture);
						}
						catch {}
						// The zone position is read from the FormatException message text: its
						// last space-separated word, cut at its final period. A word without a
						// period throws here, and the outer catch then returns DateTime.MinValue.
						string errText = e.Message.Substring(e.Message.LastIndexOf(" "));
						errText = errText.Substring(0, errText.LastIndexOf("."));
						string tz = "";
						
						// A last word of "DateTime" means no position was given, so the final
						// space-separated token of the input is taken as the zone and cut off.
						if (errText.Trim() == "DateTime")
						{
							// This token is not mapped through TimeZoneToOffset, so only a numeric
							// offset such as -0500 takes effect below; a zone name is dropped.
							tz = dateTime.Substring(dateTime.LastIndexOf(" ")).Trim();
							dateTime = dateTime.Substring(0, dateTime.Length - tz.Length);
						}
						else
						{			
							try 
							{
								// Otherwise the word is taken as the index where the zone begins.
								// A non-numeric word lands in the catch, which leaves tz empty and
								// the input uncut.
								int index = int.Parse(errText);						
								tz = dateTime.Substring(index);
								// An abbreviation becomes an offset here; an unknown one yields
								// the machine's current offset instead.
								tz = MiscUtil.TimeZoneToOffset(tz);
								
								dateTime = dateTime.Substring(0, index);
			
							}
							catch { }//bad timezone; go on trying to parse without it
						}

						usCulture = new System.Globalization.CultureInfo("en-US", false);
						
						DateTime returnDate;
						//first try exact
						try 
						{
							// Again the wall-clock text is read as UTC; the zone cut off above is
							// applied afterwards.
							returnDate = System.DateTime.ParseExact(dateTime, parseFormat, usCulture, 
								System.Globalization.DateTimeStyles.AssumeUniversal | 
								System.Globalization.DateTimeStyles.AdjustToUniversal |
								System.Globalization.DateTimeStyles.AllowWhiteSpaces);
						}
						catch
						{
							//exact didn't work, try loose
							returnDate = System.DateTime.Parse(dateTime, usCulture, 
								System.Globalization.DateTimeStyles.AssumeUniversal | 
								System.Globalization.DateTimeStyles.AdjustToUniversal |
								System.Globalization.DateTimeStyles.AllowWhiteSpaces);
						}
						if (tz.Length > 0)
						{						
							/* 
							[-][+]0000 format, a missing sign means positive
							*/
							try 
							{
								// A four-character zone starting with a digit is unsigned and gets
								// a plus sign: 0530 becomes +0530.
								if (tz.Length == 4 && tz.Substring(0,1) != "-")
								{
									try
									{
										int.Parse(tz.Substring(0,1));
										tz = "+" + tz; //if we haven't errrored on the parse, then we have a positive integer with no negative or positive sign specified
									}
									catch {}
								}
								// Only a signed five-character zone is applied; any other leftover
								// text leaves the parsed time unchanged.
								if (tz.Length == 5 && tz.Substring(0,1) == "-" || tz.Length == 5 && tz.Substring(0,1) == "+")
								{
									
									try 
									{
										// Characters 1-2 are hours and 3-4 are minutes: -0530
										// gives 5 and 30.
										int hours = int.Parse(tz.Substring(1,2));
										int minutes = int.Parse(tz.Substring(3,2));

										/* A time zone of -0530 tells you that your time is 5.5 hours BEHIND UTC.
										Therefore, the UTC time corresponding to the local time YOU REPORTED is found
										by adding 5.5 hours to the reported time. */

										if (tz.Substring(0,1) == "-")
										{
											// The result is the parsed time less the signed zone,
											// in UTC like the other attempts: 10:00 at zone -0530
											// gives 15:30.
											returnDate = returnDate.AddHours( hours );
											returnDate = returnDate.AddMinutes( minutes );
										}
										else
										{
											returnDate = returnDate.AddHours( hours * -1 );
											returnDate = returnDate.AddMinutes( minutes * -1 );
										}
									}
									catch { }
								}
							}
							catch {}
						}

						return returnDate;
					}
					catch 
					{
						// Any failure in the fallback returns DateTime.MinValue (zero ticks)
						// instead of throwing.
						return new DateTime(0);
					}
				}
			}
		}


        /// <summary>
        /// gets current server timezone offset
        /// </summary>
        public static TimeSpan SysDTOffset
        {
            get
            {
                // Read anew on each access for the current instant, so it includes daylight saving
                // in effect now, not at the date being converted.
                return (System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now));
            }
        }

        static MiscUtil()
        {
            //set up tz lookup array
            //Australian Central Daylight Savings Time	+1030
            //Australian Central Standard Time	+0930
            //ACDT is the timezone abbreviation for Australian Central Daylight Time (CDT), which is 10.5 hours AHEAD of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is active, resulting in a time correction of UTC / GMT +10:30 hours.
            //ACST is the timezone abbreviation for Australian Central Standard Time (CST), which is 9.5 hours AHEAD of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is not active, in other words standard time is being used.
            string[][] tz = new string[82][];

            // Each row holds abbreviation, signed four-digit offset and name; the lookups use only
            // the first two. All 82 slots must be filled, since an empty slot makes the lookups
            // throw NullReferenceException. Row order matters because lookups return the first
            // match, so -0500 maps back to CDT, not EST.
            tz[0] = new string[] { "ACDT", "+1030", "Australian Central Daylight" };
            tz[1] = new string[] { "ACST", "+0930", "Australian Central Standard" };
            tz[2] = new string[] { "ADT", "-0300", "(US) Atlantic Daylight" };//ADT is the timezone abbreviation for Atlantic Daylight Time, which is 3 hours BEHIND Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is active, resulting in a time correction of UTC / GMT -3 hours.
            tz[3] = new string[] { "AEDT", "+1100", "Australian East Daylight" }; //AEDT is the timezone abbreviation for Australian Eastern Daylight Time (EDT), which is 11 hours AHEAD of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is active, resulting in a time correction of UTC / GMT +11 hours.
            tz[4] = new string[] { "AEST", "+1000", "Australian East Standard" }; //AEST is the timezone abbreviation for Australian Eastern Standard Time (EST), which is 10 hours AHEAD of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is not active, in other words standard time is being used.
            tz[5] = new string[] { "AHDT", "-0900", "AHDT" };
            tz[6] = new string[] { "AHST", "-1000", "AHST" };
            tz[7] = new string[] { "AST", "-0400", "(US) Atlantic Standard" };
            tz[8] = new string[] { "AT", "-0200", "Azores" };//AT is the timezone abbreviation for Azores Time, which is 2 hours BEHIND Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is not active, in other words standard time is being used.<p>The Portuguese consider the Azores part of their country with respect to daylight saving time, and change their time by +1h in the next time zone at 23:00 UTC.
            tz[9] = new string[] { "AWDT", "+0900", "Australian West Daylight" }; //AWDT is the timezone abbreviation for Australian Western Daylight Time (WDT), which is 9 hours AHEAD of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is active, resulting in a time correction of UTC / GMT +9 hours.
            tz[10] = new string[] { "AWST", "+0800", "Australian West Standard" };  //AWST is the timezone abbreviation for Australian Western Standard Time (WST), which is 8 hours AHEAD of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is not active, in other words standard time is being used.
            tz[11] = new string[] { "BAT", "+0300", "Bhagdad" };
            tz[12] = new string[] { "BDST", "+0200", "British Double Summer" }; //British Double Summer Time (sometimes called Irish Standard Time), the old name for British Summer Time, as used from 1916 to 1924 before being redefined as GMT+1. For the period from 1924 to 1968, double summer time was referred to as British Standard Time (or Irish Standard Time depending on the country).
            tz[13] = new string[] { "BET", "-1100", "Bering Standard" };
            // Abbreviations are ambiguous and each has one meaning here: BST resolves to -0300,
            // NST to +0630, IST to +0530.
            tz[14] = new string[] { "BST", "-0300", "Brazil Standard" };//BST is the timezone abbreviation for Brazilian Standard Time, South American Standard Time, or Bering Summer Time, which is 3 hours BEHIND of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is not active, in other words standard time is being used.
            tz[15] = new string[] { "BT", "+0300", "Baghdad" };
            tz[16] = new string[] { "BZT2", "-0300", "Brazil Zone 2" };
            tz[17] = new string[] { "CADT", "+1030", "Central Australian Daylight" };
            tz[18] = new string[] { "CAST", "+0930", "Central Australian Standard" };
            tz[19] = new string[] { "CAT", "-1000", "Central Alaska" };
            tz[20] = new string[] { "CCT", "+0800", "China Coast" };
            tz[21] = new string[] { "CDT", "-0500", "(US) Central Daylight" }; //CDT is the timezone abbreviation for Central US Daylight Time, which is 5 hours BEHIND Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is active, resulting in a time correction of UTC / GMT -5 hours.
            tz[22] = new string[] { "CED", "+0200", "Central European Daylight" };//CED is the timezone abbreviation for Central European Daylight Time, which is 2 hours AHEAD of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is active, resulting in a time correction of UTC / GMT +2 hours.
            tz[23] = new string[] { "CET", "+0100", "Central European" }; //CET is the timezone abbreviation for Central European Time, which is 1 hour AHEAD of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is not active, in other words standard time is being used.
            tz[24] = new string[] { "CST", "-0600", "(US) Central Standard" };//CST is the timezone abbreviation for Central US Standard Time, which is 6 hours BEHIND Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is not active, in other words standard time is being used.
            tz[25] = new string[] { "EAST", "+1000", "Eastern Australian Standard" };
            tz[26] = new string[] { "EDT", "-0400", "(US) Eastern Daylight" }; //EDT is the timezone abbreviation for Eastern US Daylight Time, which is 4 hours BEHIND Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is active, resulting in a time correction of UTC / GMT -4 hours.
            tz[27] = new string[] { "EED", "+0300", "Eastern European Daylight" }; //EED is the timezone abbreviation for Eastern European Daylight Time, which is 3 hours AHEAD of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is active, resulting in a time correction of UTC / GMT +3 hours.
            tz[28] = new string[] { "EET", "+0200", "Eastern Europe" }; //EET is the timezone abbreviation for Eastern European Time, which is 2 hours AHEAD of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is not active, in other words standard time is being used.
            tz[29] = new string[] { "EEST", "+0300", "Eastern Europe Summer" }; //EEST is the timezone abbreviation for Eastern European Summer Time, which is 3 hours AHEAD of Coordinated Universal Time (UTC).&nbsp; Daylight saving time (DST) is active, resulting in a time correction of UTC / GMT +3 hours.
            tz[30] = new string[] { "EST", "-0500", "(US) Eastern Standard" };
            tz[31] = new string[] { "FST", "+0200", "French Summer" }; 
            tz[32] = new string[] { "FWT", "+0100", "French Winter" };
            // Zero offsets are written -0000. OffsetToTimeZone needs that exact text to match;
            // +0000 finds nothing and still falls back to GMT.
            tz[33] = new string[] { "GMT", "-0000", "Greenwich Mean" };
            tz[34] = new string[] { "GST", "+1000", "Guam Standard" };
            tz[35] = new string[] { "HDT", "-0900", "Hawaii Daylight" };
            tz[36] = new string[] { "HST", "-1000", "Hawaii Standard" };
            tz[37] = new string[] { "IDLE", "+1200", "Internation Date Line East" }; 
            tz[38] = new string[] { "IDLW", "-1200", "Internation Date Line West" }; 
            tz[39] = new string[] { "IST", "+0530", "Indian Standard" };
            tz[40] = new string[] { "IT", "+0330", "Iran" };
            tz[41] = new string[] { "JST", "+0900", "Japan Standard" };
            tz[42] = new string[] { "JT", "+0700", "Java" };
            tz[43] = new string[] { "MDT", "-0600", "(US) Mountain Daylight" }; 
            tz[44] = new string[] { "MED", "+0200", "Middle European Daylight" }; 
            tz[45] = new string[] { "MET", "+0100", "Middle European" };
            tz[46] = new string[] { "MEST", "+0200", "Middle European Summer" };
            tz[47] = new string[] { "MEWT", "+0100", "Middle European Winter" }; 
            tz[48] = new string[] { "MST", "-0700", "(US) Mountain Standard" };
            tz[49] = new string[] { "MT", "+0800", "Moluccas" }; 
            tz[50] = new string[] { "NDT", "-0230", "Newfoundland Daylight" }; 
            tz[51] = new string[] { "NFT", "-0330", "Newfoundland" }; 
            tz[52] = new string[] { "NT", "-1100", "Nome" }; 
            tz[53] = new string[] { "NST", "+0630", "North Sumatra" };
            tz[54] = new string[] { "NZ", "+1100", "New Zealand " }; 
            tz[55] = new string[] { "NZST", "+1200", "New Zealand Standard" };
            tz[56] = new string[] { "NZDT", "+1300", "New Zealand Daylight" };
            tz[57] = new string[] { "NZT", "+1200", "New Zealand" };
            tz[58] = new string[] { "PDT", "-0700", "(US) Pacific Daylight" };
            tz[59] = new string[] { "PST", "-0800", "(US) Pacific Standard" };
            tz[60] = new string[] { "ROK", "+0900", "Republic of Korea" }; 
            tz[61] = new string[] { "SAD", "+1000", "South Australia Daylight" }; 
            tz[62] = new string[] { "SAST", "+0900", "South Australia Standard" }; 
            tz[63] = new string[] { "SAT", "+0900", "South Australia Standard" }; 
            tz[64] = new string[] { "SDT", "+1000", "South Australia Daylight" }; 
            tz[65] = new string[] { "SST", "+0200", "Swedish Summer" };
            tz[66] = new string[] { "SWT", "+0100", "Swedish Winter" };
            tz[67] = new string[] { "USZ3", "+0400", "USSR Zone 3" }; 
            tz[68] = new string[] { "USZ4", "+0500", "USSR Zone 4" }; 
            tz[69] = new string[] { "USZ5", "+0600", "USSR Zone 5" }; 
            tz[70] = new string[] { "USZ6", "+0700", "USSR Zone 6" }; 
            tz[71] = new string[] { "UT", "-0000", "Universal Coordinated" }; //same as GMT
            tz[72] = new string[] { "UTC", "-0000", "Universal Coordinated" };
            tz[73] = new string[] { "UZ10", "+1100", "USSR Zone 10" }; 
            tz[74] = new string[] { "WAT", "-0100", "West Africa" }; 
            tz[75] = new string[] { "WET", "-0000", "West European" };
            tz[76] = new string[] { "WST", "+0800", "West Australian Standard" };
            tz[77] = new string[] { "YDT", "-0800", "Yukon Daylight" };
            tz[78] = new string[] { "YST", "-0900", "Yukon Standard" };
            tz[79] = new string[] { "ZP4", "+0400", "USSR Zone 3" };
            tz[80] = new string[] { "ZP5", "+0500", "USSR Zone 4" };
            tz[81] = new string[] { "ZP6", "+0600", "USSR Zone 5" };

            // This is a public field, so callers can replace or edit the table after this runs.
            MiscUtil.TimeZones = tz;
        }

		public static string[][] TimeZones;

		/// <summary>
		/// Converts a timezone string to A globally unique (as opposed to daylight savings) value
		/// </summary>
		/// <param name="tz">timezone abbreviation</param>
		/// <returns>GU timezone offset (e.g. -0500)</returns>
		public static string TimeZoneToOffset(string tz) 
		{
			//resolve the raw "tz" input, finding the offset in the TimeZones static array
			tz = tz.ToUpper().Trim()
				.Replace("PACIFIC", "PST")
				.Replace("MOUNTAIN", "MST")
				.Replace("CENTRAL", "CST")
				.Replace("EASTERN", "EST");
			// Input is uppercased and trimmed, and the US long names are replaced as substrings.
			// "Pacific" therefore finds PST, while "Pacific Daylight" becomes "PST DAYLIGHT" and
			// matches nothing. A null input throws NullReferenceException.
			for (int x=0; x < TimeZones.Length; x++)
			{
				// This is an exact match on the uppercase abbreviation, and the first matching row
				// wins.
				if ((string) ((string[]) TimeZones.GetValue(x)).GetValue(0) == tz)
				{
					return (string) ((string[]) TimeZones.GetValue(x)).GetValue(1);
				}
			}
			// With no match, the machine's current offset is built from TimeSpan text, e.g.
			// -05:00:00 loses its colons and is cut to -0500; 05:30:00 gets a plus sign, +0530.
			string offset = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).ToString().Replace(":", "");
			return ((offset.StartsWith("-") ? offset : "+" + offset).Substring(0,5));
		}

		/// <summary>
		/// Converts a universal (GU) timezone offset to a timezone code (from TimeZones static array)
		/// </summary>
		/// <param name="offset">standard, GU, offset (e.g. -0500)</param>
		/// <returns>matching timezone code from TimeZones array</returns>
		public static string OffsetToTimeZone(string offset)
		{
			// Offsets compare as exact strings in the table's form: a sign plus four digits.
			foreach (string[] set in TimeZones) 
			{
				if ((string) set.GetValue(1) == offset)
				{
					return (string) set.GetValue(0);
				}
			}
			// An unmatched offset yields GMT rather than an error.
			return "GMT";
		}

		/// <summary>
		/// Converts a universal (GU) timezone offset to a timezone code (from TimeZones static array), supports daylight savings
		/// </summary>
		/// <param name="offset">standard, GU, offset (e.g. -0500)</param>
		/// <param name="isDaylightSavings">if true, will map to "ST" timezone with a daylight savings option (e.g. EST --> EDT)</param>
		/// <returns>matching timezone code from TimeZones array</returns>
		public static string OffsetToTimeZone(string offset, bool isDaylightSavings) 
		{
			foreach (string[] set in TimeZones) 
			{
				if ((string) set.GetValue(1) == offset)
				{
					string tz = (string) set.GetValue(0);
					// With daylight saving, a standard zone is swapped for the daylight zone that
					// shares its offset: -0700 finds MST and returns PDT, and -0600 finds CST and
					// returns MDT.
					if (isDaylightSavings)
					{
						switch (tz)
						{
							case "PDT":
							case "MDT":
							case "CDT":
							case "EDT":
								return tz;
							case "MST":
								return "PDT";
							case "CST":
								return "MDT";
							case "EST":
								return "CDT";
							default:
								return tz;
						}						
					}
					return tz;
				}
			}
			return "GMT";
		}

		/// <summary>
		/// Converts a datetime instance to RFC 1123 formatted string (with GMT timezone)
		/// </summary>
		/// <param name="dt">Datetime object to convert</param>
		/// <returns>RFC1123-formatted datetime string</returns>
		public static string DateToRFC1123String(DateTime dt, bool fromLocalTimeZone) 
		{
			// Without the flag, dt is formatted as is, whatever its Kind, and labelled GMT.
			if (fromLocalTimeZone) 
			{
				dt = dt.ToUniversalTime();
			}
			System.Globalization.CultureInfo usCulture = new System.Globalization.CultureInfo("en-US", false);
			// The en-US RFC 1123 pattern always ends with the literal GMT and uses English day and
			// month names.
			string dateString = dt.ToString(usCulture.DateTimeFormat.RFC1123Pattern, usCulture);
			return  dateString;
		}

		/// <summary>
		/// Converts a datetime instance to RFC 822 formatted string (timezone-relative)
		/// </summary>
		/// <param name="dt">Datetime object to convert</param>
		/// <param name="fromLocalTimeZone">is dt datetime in local timezone?  if so, replace the GMT marker with the local timezone offset</param>
		/// <returns>RFC822-formatted datetime string</returns>
		public static string DateToRFC822String(DateTime dt, bool fromLocalTimeZone) 
		{
			// dt is formatted without conversion, so the result is the given wall clock followed
			// by the local offset.
			string dateString = MiscUtil.DateToRFC1123String(dt, false);
			if (fromLocalTimeZone) 
			{
				// TimeSpan text has a minus for negative offsets and no sign otherwise: 01:00:00
				// becomes +0100, and -05:00:00 becomes -0500.
				string tz = MiscUtil.SysDTOffset.ToString();
				tz = tz.Replace(":", "").Replace(" ", "");
				if (tz.Substring(0,1) != "-")
				{
					if (tz.Substring(0,1) == "+")
						tz = tz.Substring(0,5);
					else
						tz = "+" + tz.Substring(0,4);
				}
				else
					tz = tz.Substring(0,5);
				// Without the flag, the GMT marker stays.
				dateString = dateString.Replace("GMT", tz);
			}
			
			return  dateString;
		}

		/// <summary>
		/// Encodes a string by shifting each character (default depth 40)
		/// </summary>
		/// <param name="Data">Text to be encoded</param>
		/// <returns>Encoded string</returns>
		public static string ASCIIEncode(string Data)
		{
			return (ASCIIEncode(Data, 40));
		}

		/// <summary>
		/// Encodes a string by shifting each character by the given depth
		/// </summary>
		/// <param name="Data">Text to be encoded</param>
		/// <param name="Depth">Depth by which to shift the characters</param>
		/// <returns>encoded string</returns>
		public static string ASCIIEncode(string Data, int Depth)
		{
			// Characters shift by Depth within 0-127 with one wraparound. With depth 40, 'A' (65)
			// becomes 105 and 'z' (122) becomes 162 - 128 = 34. Output may hold control
			// characters: 'X' (88) becomes 0.
			char Cur = (char) 0;
			int AC = 0;
			string Out = "";
			for (int i = 0;i < Data.Length; i++)
			{
				Cur = (char) Data.Substring(i,1).ToCharArray().GetValue(0);
				// Round trips hold only for characters whose Asc value is 0-127.
				AC = Microsoft.VisualBasic.Strings.Asc(Cur);
				// A Depth of 0 means 40, and values above 127 are capped at 127.
				if (Depth == 0) Depth = 40;
				if (Depth > 127) Depth = 127;
				AC = AC + Depth;
				if (AC > 127) 
				{
					AC = AC - 128;
				}
				Cur = (char) AC;
				Out = Out + Cur.ToString();
			}
			return Out;
		}

		/// <summary>
		/// Decodes a string encoded with ASCIIEncode (default depth 40)
		/// </summary>
		/// <param name="Data">Text to be decoded</param>
		/// <returns>Decoded string</returns>
		public static string ASCIIDecode (string Data)
		{
			return ASCIIDecode(Data, 40);
		}

		/// <summary>
		/// Decodes a string encoded with ASCIIEncode using the given depth
		/// </summary>
		/// <param name="Data">Text to be decoded</param>
		/// <param name="Depth">Depth by which to decode the string. Use the same depth to decode that you used to encode.</param>
		/// <returns>Decoded string</returns>
		public static string ASCIIDecode (string Data, int Depth)
		{
			char Cur = (char) 0;
			int AC = 0;
			string Out = "";
			for (int i = 0; i < Data.Length; i++)
			{
				Cur = (char) Data.Substring(i,1).ToCharArray().GetValue(0);
				AC = Microsoft.VisualBasic.Strings.Asc(Cur);
				if (Depth == 0) Depth = 40;
				if (Depth > 127) Depth = 127;
				// This mirrors ASCIIEncode: subtract Depth, then add 128 once when below zero,
				// e.g. 34 - 40 + 128 = 122 with depth 40. The same 0 and 127 limits apply, so the
				// pair stays inverse.
				AC = AC - Depth;
				if (AC < 0)
				{
					AC = AC + 128;
				}
				Cur = (char) AC;
				Out = Out + Cur;
			}
			return Out;
		}

       
	}
}
