using System;
using System.Reflection;
using System.IO;
using System.Xml;
using Galvirel;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace AllaFen.Applications.BlackAlarmClock2 
{
	/// <summary>
	/// ResUtil class has embedded file logic.  Methods
	/// to derive reliable resource names and to return
	/// stream or file contents from resource names.
	/// </summary>
	public class ResUtil
	{ 
		/// <summary>
		/// PlaySound method (by Win32 API)
		/// </summary>
		/// <param name="lpszSoundName"></param>
		/// <param name="uFlags"></param>
		/// <returns></returns>
		[DllImport("winmm.dll")]
		private static extern int sndPlaySoundA (string lpszSoundName,int uFlags);

		/// <summary>
		/// Play an external sound file.
		/// </summary>
		/// <param name="resource"></param>
		public static void PlayExternalSound(string resource)
		{
			PlaySound(resource,false,false);
		}

		/// <summary>
		/// Play a file from our embedded resources.
		/// </summary>
		/// <param name="resource"></param>
		public static void PlayInternalSound(string resource)
		{
			// A missing resource yields null and fails at stream.Length. A name ending in txt,
			// htm, html, xml, config, ico or an image extension comes back as another type, and
			// the cast fails.
			Stream stream = (Stream)GetEmbeddedResource(resource);
			byte[] audio = new byte[stream.Length];
			stream.Read(audio, 0, audio.Length);
			PlaySound(audio, false, false);
		}

		/// <summary>
		/// Play byte[] audio resource from PlaySound overload
		/// </summary>
		/// <param name="audio"></param>
		/// <param name="bSynchronous"></param>
		/// <param name="bIgnoreErrors"></param>
		/// <returns></returns>
		public static int PlaySound(byte[] audio,bool bSynchronous,
			bool bIgnoreErrors)
		{
			return PlaySound(audio,bSynchronous,
				bIgnoreErrors,false,false,false);
		}
		
		/// <summary>
		/// Play byte[] audio resource
		/// </summary>
		/// <param name="audio"></param>
		/// <param name="bSynchronous"></param>
		/// <param name="bIgnoreErrors"></param>
		/// <param name="bNoDefault"></param>
		/// <param name="bLoop"></param>
		/// <param name="bNoStop"></param>
		/// <returns></returns>
		public static int PlaySound(byte[] audio,
			bool bSynchronous,bool bIgnoreErrors,
			bool bNoDefault, bool bLoop, bool bNoStop)
		{
			// 0x0004 is SND_MEMORY. 0x0001 is SND_ASYNC, 0x0002 SND_NODEFAULT, 0x0008 SND_LOOP and
			// 0x0010 SND_NOSTOP. Each is a distinct bit, so adding equals OR.
			int uFlags = 0x0004;
			if (!bSynchronous)
				uFlags += 0x0001;
			if (bNoDefault)
				uFlags += 0x0002;
			if (bLoop)
				uFlags += 0x0008;
			if (bNoStop)
				uFlags += 0x0010;
			// An asynchronous sound is read from memory after the call returns, so the array stays
			// pinned until the next sound has replaced it.
			GCHandle previous = playing;
			playing = GCHandle.Alloc(audio, GCHandleType.Pinned);
			try
			{
				return PlaySound(playing.AddrOfPinnedObject(),IntPtr.Zero,uFlags);
			}
			catch (Exception ex)
			{
				if (!bIgnoreErrors)
					throw ex;
				else
					return 0;
			}
			finally
			{
				// The new array stays pinned even after a synchronous or failed call, until the
				// next call frees it.
				if (previous.IsAllocated)
					previous.Free();
			}
		}

		private static GCHandle playing;

		[DllImport("winmm.dll")]
		private static extern int PlaySound(IntPtr pszSound,
			IntPtr hMod, int fdwSound);

		/// <summary>
		/// Play a sound file
		/// </summary>
		/// <param name="sSoundFile"></param>
		/// <param name="bSynchronous"></param>
		/// <param name="bIgnoreErrors"></param>
		/// <returns></returns>
		public static int PlaySound(string sSoundFile,
			bool bSynchronous,bool bIgnoreErrors)
		{
			return PlaySound(sSoundFile,bSynchronous,
				bIgnoreErrors,false,false,false);
		}

		/// <summary>
		/// Play a wave file
		/// </summary>
		/// <param name="sSoundFile"></param>
		/// <param name="bSynchronous"></param>
		/// <param name="bIgnoreErrors"></param>
		/// <param name="bNoDefault"></param>
		/// <param name="bLoop"></param>
		/// <param name="bNoStop"></param>
		/// <returns></returns>
		public static int PlaySound(string sSoundFile,
			bool bSynchronous,bool bIgnoreErrors,
			bool bNoDefault,bool bLoop,bool bNoStop)
		{
			// Lookup order for a path that does not exist: startup folder, startup folder plus
			// .wav, Windows media folder, media folder plus .wav. With bIgnoreErrors and no match,
			// the name is passed on unchanged.
			if (!File.Exists(sSoundFile))
			{
				// This is the parent of the system directory: C:\Windows\System32 gives
				// C:\Windows, then a trailing backslash is added.
				string winDir = Directory.GetParent(
					Environment.SystemDirectory).FullName;
				
				if (winDir.Substring(winDir.Length-1,1) != @"\")
					winDir += @"\";
				// look for this in our local path
				if (File.Exists(
					Application.StartupPath + @"\" +
					sSoundFile))
					sSoundFile = Application.StartupPath + 
						@"\" + sSoundFile;
				else if (File.Exists(
					Application.StartupPath + @"\" +
					sSoundFile + ".wav"))
					sSoundFile = Application.StartupPath + 
						@"\" + sSoundFile + ".wav";
				// look for this in our Windows\media path
				else if (File.Exists(winDir+@"media\" +
					sSoundFile))
					sSoundFile = winDir+@"media\" +
						sSoundFile;
				// look for this in our Windows\media path w/ .wav extension
				else if (File.Exists(winDir+@"media\" +
					sSoundFile + ".wav"))
					sSoundFile = winDir+@"media\" +
						sSoundFile + ".wav";
				else if (!bIgnoreErrors)
					throw new FileNotFoundException
						(@"Sound file doesn't exist.");
			}

			// These are the same flag bits as the memory overload but without SND_MEMORY, so the
			// string is treated as a file name.
			int uFlags = 0;
			if (!bSynchronous)
				uFlags += 0x0001;
			if (bNoDefault)
				uFlags += 0x0002;
			if (bLoop)
				uFlags += 0x0008;
			if (bNoStop)
				uFlags += 0x0010;
			try
			{
				return sndPlaySoundA(sSoundFile,uFlags);
			}
			catch (Exception ex)
			{
				if (!bIgnoreErrors)
					throw ex;
				else
					return 0;
			}
		}

		public static Assembly Assembly 
		{
			get
			{
				return ClassType.Assembly;
			}
		}

		public static Type ClassType 
		{
			get
			{
				return typeof(ResUtil);
			}
		}

		/// <summary>
		/// Slashes become dots, and the namespace is prefixed unless the name already starts with
		/// it. "sounds/alarm.wav" becomes "AllaFen.Applications.BlackAlarmClock2.sounds.alarm.wav".
		/// Returns null when no such resource exists.
		/// </summary>
		public static object GetEmbeddedResource(string resName)
		{
			//*** Build a qualified resource Name
			resName = resName.Replace("/",".").Replace(@"\",".");

			// *** call the actual method to retrieve the object
			if(resName.IndexOf(ClassType.Namespace)!=0)
				resName = ClassType.Namespace + "." + resName;
			System.IO.Stream stream = Assembly.
				GetManifestResourceStream(resName);
			if (stream != null)
			{
				// *** Retrieve the extension
				string extension = resName.Substring(
					resName.LastIndexOf(".")+1);

				// *** Text format - return text so we can do text based ops
				switch (extension.ToLower()) 
				{
					// The text and XML readers dispose the stream. Icon and Bitmap are given the
					// open stream. Any other extension returns the raw stream, and the caller must
					// dispose it.
					case "txt":
					case "htm":
					case "html":
						using (StreamReader sr = new StreamReader(stream))
							return sr.ReadToEnd();
					case "xml":
					case "config":
						using (StreamReader reader = new StreamReader(stream))
						{
							XmlDocument xml = new XmlDocument();
							xml.LoadXml(
								reader.ReadToEnd());
							return xml;
						}
					case "ico":
						return new Icon(stream);
					case "bmp":
					case "gif":
					case "jpg":
					case "jpeg":
					case "exif":
					case "wmf":
					case "emf":
					case "png":
					case "tif":
					case "tiff":
						return new Bitmap(stream);
				}
				return stream;
			}
			else
				return null;
		}
	}
}
