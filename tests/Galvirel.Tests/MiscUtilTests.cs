/*
 * Pins down the MiscUtil helpers: boolean parsing, random strings, path splitting, directory
 * creation, date parsing and formatting, time-zone mapping and the character-shift encoding. Most
 * tests compare fixed inputs with fixed outputs. The formatting and unknown-zone tests instead
 * build the expected offset from the machine's own time zone, so they hold on any machine.
 */
using System;
using System.IO;
using Galvirel;
using Xunit;

namespace Galvirel.Tests
{
	public class MiscUtilTests
	{
		[Fact]
		public void CBlnReadsWordsNumbersAndOtherTypes()
		{
			// Strings are trimmed and compared without regard to case. Numeric strings count as
			// true only for 1 and -1, so 2 is false.
			foreach (string yes in new[] { "true", "TRUE", "t", "1", "-1", " Yes ", "y", "on", "enabled" })
				Assert.True(MiscUtil.CBln(yes), yes);
			foreach (string no in new[] { "false", "no", "", "0", "2", "off" })
				Assert.False(MiscUtil.CBln(no), no);

			Assert.False(MiscUtil.CBln(null));
			// bool is taken as it is. int, double, float and long are read as numbers, so 0 and
			// 0.0 are false while 0.5f and 7L are true.
			Assert.True(MiscUtil.CBln(true));
			Assert.False(MiscUtil.CBln(0));
			Assert.False(MiscUtil.CBln(0.0));
			Assert.True(MiscUtil.CBln(0.5f));
			Assert.True(MiscUtil.CBln(7L));
			// Types outside the numeric list are true even when zero.
			Assert.True(MiscUtil.CBln(0m));
			Assert.True(MiscUtil.CBln((ushort)0));
		}

		[Fact]
		public void RandomStringHasTheLengthAndAlphabetAsked()
		{
			string letters = MiscUtil.RandomString(200, false);
			string mixed = MiscUtil.RandomString(200, true);

			Assert.Equal(200, letters.Length);
			// c < 128 limits both alphabets to ASCII, since char.IsLetter alone also accepts
			// accented letters.
			Assert.All(letters.ToCharArray(), c => Assert.True(char.IsLetter(c) && c < 128));
			Assert.All(mixed.ToCharArray(), c => Assert.True(char.IsLetterOrDigit(c) && c < 128));
			Assert.Equal("", MiscUtil.RandomString(0, true));
		}

		[Fact]
		public void FilePathsAreSplitAtEitherSeparator()
		{
			// Only the last path part is searched, so the dot in the directory a.b is ignored. The
			// extension keeps its dot unless the second argument is true.
			Assert.Equal(".txt", MiscUtil.GetFileExtension(@"C:\dir\a.b\file.txt"));
			Assert.Equal("txt", MiscUtil.GetFileExtension("/dir/file.txt", true));
			// Either separator ends the directory part, even when both are mixed in one path.
			Assert.Equal("", MiscUtil.GetFileExtension(@"C:\a.b/c\file"));
			Assert.Equal("", MiscUtil.GetFileExtension(@"C:\my.folder\file"));
			Assert.Equal("", MiscUtil.GetFileExtension(@"C:\my.folder\file", true));
			Assert.Equal(@"C:\a/b", MiscUtil.GetFileDir(@"C:\a/b\c.txt"));
			// A path with no separator comes back whole from GetFileDir.
			Assert.Equal("file.txt", MiscUtil.GetFileDir("file.txt"));
			Assert.Equal("c.txt", MiscUtil.GetFileName(@"C:\a/b\c.txt"));
			// With true, a path to a file that does not exist gives an empty name. The temp file
			// below shows that the name is returned when the file does exist.
			Assert.Equal("", MiscUtil.GetFileName(@"C:\no\such-file.txt", true));

			string file = Path.GetTempFileName();
			try
			{
				Assert.Equal(Path.GetFileName(file), MiscUtil.GetFileName(file, true));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void AFileNameWithoutADotHasNoExtension()
		{
			Assert.Equal("", MiscUtil.GetFileExtension("README"));
			Assert.Equal("", MiscUtil.GetFileExtension("README", false));
			// A null path gives an empty extension rather than throwing.
			Assert.Equal("", MiscUtil.GetFileExtension(null, true));
		}

		[Fact]
		public void CreatePathMakesEveryMissingLevel()
		{
			string root = Path.Combine(Path.GetTempPath(), "galvirel-" + Guid.NewGuid().ToString("N"));
			try
			{
				// Backslash separators are used, and both levels below the new root are missing
				// beforehand.
				MiscUtil.CreatePath(root + @"\one\two");
				Assert.True(Directory.Exists(Path.Combine(root, "one", "two")));
			}
			finally
			{
				// The recursive delete removes both levels even when the assertion fails.
				Directory.Delete(root, true);
			}
		}

		[Fact]
		public void ParseDateTimeReadsPlainTextRfc1123AndOffsets()
		{
			DateTime expected = new DateTime(2024, 3, 5, 10, 0, 0, DateTimeKind.Utc);
			// Plain text with no zone is taken as UTC, and the result's Kind is Utc.
			Assert.Equal(expected, MiscUtil.ParseDateTime("2024-03-05 10:00:00"));
			Assert.Equal(DateTimeKind.Utc, MiscUtil.ParseDateTime("2024-03-05 10:00:00").Kind);
			Assert.Equal(expected, MiscUtil.ParseDateTime("Tue, 05 Mar 2024 10:00:00 GMT"));
			// -0500 is five hours behind UTC, so 10:00 there is 15:00 UTC.
			Assert.Equal(expected.AddHours(5), MiscUtil.ParseDateTime("Tue, 05 Mar 2024 10:00:00 -0500"));
		}

		[Fact]
		public void ParseDateTimeTakesAnUnsignedOffsetAsAheadOfUtcAndGivesMinValueForNoDate()
		{
			// An offset with no sign counts as ahead of UTC, so 10:00 at 0530 is 04:30. Text with
			// no date gives new DateTime(0), which is DateTime.MinValue.
			Assert.Equal(new DateTime(2024, 3, 5, 4, 30, 0), MiscUtil.ParseDateTime("Tue, 05 Mar 2024 10:00:00 0530"));
			Assert.Equal(new DateTime(0), MiscUtil.ParseDateTime("no date at all"));
		}

		[Fact]
		public void DatesAreWrittenAsRfc1123AndRfc822()
		{
			DateTime dt = new DateTime(2024, 3, 5, 10, 0, 0);
			TimeSpan machine = MiscUtil.SysDTOffset;
			// Builds the machine's offset as a sign plus hhmm, for example +0100 or -0500, which
			// is what DateToRFC822String writes when its second argument is true.
			string offset = (machine < TimeSpan.Zero ? "-" : "+") + machine.Duration().ToString("hhmm");

			// With false, both formats end in GMT and write the time unchanged, without converting
			// it.
			Assert.Equal("Tue, 05 Mar 2024 10:00:00 GMT", MiscUtil.DateToRFC1123String(dt, false));
			Assert.Equal("Tue, 05 Mar 2024 10:00:00 " + offset, MiscUtil.DateToRFC822String(dt, true));
			Assert.Equal("Tue, 05 Mar 2024 10:00:00 GMT", MiscUtil.DateToRFC822String(dt, false));
			Assert.EndsWith(" " + offset, MiscUtil.GetCurrentDateString());
			// In the RFC 1123 layout, field 3 after splitting on spaces (day name, day, month,
			// year) is the year.
			Assert.Equal(DateTime.Now.Year.ToString(), MiscUtil.GetCurrentDateString().Split(' ')[3]);
		}

		[Fact]
		public void TimeZonesMapToOffsetsAndBack()
		{
			Assert.Equal("-0500", MiscUtil.TimeZoneToOffset("est"));
			Assert.Equal("-0800", MiscUtil.TimeZoneToOffset(" Pacific "));
			Assert.Equal("+0530", MiscUtil.TimeZoneToOffset("IST"));
			// -0500 gives CDT even without the daylight flag. -0700 gives PDT or MST depending on
			// the flag. An offset with no match, such as +0001, falls back to GMT.
			Assert.Equal("CDT", MiscUtil.OffsetToTimeZone("-0500"));
			Assert.Equal("CET", MiscUtil.OffsetToTimeZone("+0100"));
			Assert.Equal("GMT", MiscUtil.OffsetToTimeZone("+0000"));
			Assert.Equal("PDT", MiscUtil.OffsetToTimeZone("-0700", true));
			Assert.Equal("MDT", MiscUtil.OffsetToTimeZone("-0600", true));
			Assert.Equal("MST", MiscUtil.OffsetToTimeZone("-0700", false));
			Assert.Equal("GMT", MiscUtil.OffsetToTimeZone("+0001", true));
		}

		[Fact]
		public void AnUnknownZoneGivesTheMachinesOffset()
		{
			TimeSpan offset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
			string machine = (offset < TimeSpan.Zero ? "-" : "+") + offset.Duration().ToString("hhmm");

			// Pacific Daylight is not a name the map knows, though Pacific is, so the lookup falls
			// back to the machine's current offset.
			Assert.Equal(machine, MiscUtil.TimeZoneToOffset("Pacific Daylight"));
		}

		[Fact]
		public void AsciiEncodingShiftsEachCharacterAndDecodingUndoesIt()
		{
			// The default shift is 40, the same as passing 40 explicitly. A (65) becomes i (105).
			// z is 122, plus 40 gives 162, and wrapping past 128 gives 34, a double quote. X is
			// 88, plus 40 gives 128, which wraps to NUL.
			Assert.Equal("i", MiscUtil.ASCIIEncode("A"));
			Assert.Equal("\"", MiscUtil.ASCIIEncode("z"));
			Assert.Equal("\0", MiscUtil.ASCIIEncode("X"));
			Assert.Equal("B", MiscUtil.ASCIIEncode("A", 1));
			Assert.Equal(MiscUtil.ASCIIEncode("A", 40), MiscUtil.ASCIIEncode("A", 0));

			string text = "Alarm at 07:30 | ~{}";
			Assert.Equal(text, MiscUtil.ASCIIDecode(MiscUtil.ASCIIEncode(text)));
			Assert.Equal(text, MiscUtil.ASCIIDecode(MiscUtil.ASCIIEncode(text, 52), 52));
			Assert.Equal(text, MiscUtil.ASCIIDecode(MiscUtil.ASCIIEncode(text, 200), 127));
		}
	}
}
