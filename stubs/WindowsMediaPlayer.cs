// Stand-in for Windows Media Player's ActiveX control (AxWMPLib / WMPLib), a host program that is
// not rebuilt here. It plays nothing: it keeps a playlist, moves through the player's states,
// raises PlayStateChange for each change and writes one line to standard error naming what it
// plays or stops.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WMPLib;

namespace WMPLib
{
	/// <summary>The player's states, with Windows Media Player's numbers.</summary>
	public enum WMPPlayState
	{
		wmppsUndefined = 0,
		wmppsStopped = 1,
		wmppsPlaying = 3,
		wmppsWaiting = 7,
		wmppsMediaEnded = 8,
		wmppsTransitioning = 9,
		wmppsReady = 10
	}

	public class Media
	{
		public string sourceURL;

		public Media(string url)
		{
			sourceURL = url;
		}
	}

	public class Playlist
	{
		public string name;
		private ArrayList items = new ArrayList();

		public Playlist(string name)
		{
			this.name = name;
		}

		public void clear()
		{
			items.Clear();
		}

		public void appendItem(Media item)
		{
			items.Add(item);
		}

		public override string ToString()
		{
			string s = name;
			foreach (Media m in items)
				s += " " + m.sourceURL;
			return s;
		}
	}

	public class Cdrom
	{
		public Playlist Playlist;

		public Cdrom(int index)
		{
			Playlist = new Playlist("audio CD in drive " + index);
		}
	}

	public class CdromCollection
	{
		public Cdrom Item(int index)
		{
			return new Cdrom(index);
		}
	}
}

namespace AxWMPLib
{
	public class _WMPOCXEvents_PlayStateChangeEvent
	{
		public int newState;

		public _WMPOCXEvents_PlayStateChangeEvent(int newState)
		{
			this.newState = newState;
		}
	}

	public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);

	public class PlayerControls
	{
		private AxWindowsMediaPlayer player;

		internal PlayerControls(AxWindowsMediaPlayer player)
		{
			this.player = player;
		}

		public void play()
		{
			Console.Error.WriteLine("Media player stand-in: play " + player.currentPlaylist);
			player.SetState(WMPPlayState.wmppsTransitioning);
			player.SetState(WMPPlayState.wmppsPlaying);
		}

		public void stop()
		{
			Console.Error.WriteLine("Media player stand-in: stop " + player.currentPlaylist);
			player.SetState(WMPPlayState.wmppsStopped);
		}
	}

	/// <summary>Mono's AxHost hosts no ActiveX, so this is a plain, invisible control.</summary>
	public class AxWindowsMediaPlayer : Control, ISupportInitialize
	{
		public ContainerControl ContainingControl;
		public AxHost.State OcxState;
		public PlayerControls Ctlcontrols;
		public Playlist currentPlaylist = new Playlist("playlist");
		public CdromCollection cdromCollection = new CdromCollection();
		public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
		private WMPPlayState state = WMPPlayState.wmppsUndefined;

		public AxWindowsMediaPlayer()
		{
			Ctlcontrols = new PlayerControls(this);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public WMPPlayState playState
		{
			get { return state; }
		}

		public Media newMedia(string url)
		{
			return new Media(url);
		}

		internal void SetState(WMPPlayState newState)
		{
			state = newState;
			if (PlayStateChange != null)
				PlayStateChange(this, new _WMPOCXEvents_PlayStateChangeEvent((int)newState));
		}
	}
}
