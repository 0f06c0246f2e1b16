/*
 * Plays one audio file through MCI under the alias given to the constructor, so Play and Stop on
 * the same instance address the same device.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace Screenplay_new
{

	public class MP3Player
	{

		[DllImport("winmm.dll")]
		private static extern Int32 mciSendString(
				String lpCommand,
				StringBuilder lpReturn,
				Int32 nReturnLength,
				IntPtr callBack);

		// Retrieves the short path form of a long path.

		[DllImport("kernel32")]
		private static extern Int32 GetShortPathName(
				String lpLongPath,
				StringBuilder lpShortPath,
				Int32 Buffer);
		
		private string _Alias;
		
		StringBuilder buffer = new StringBuilder(256);

		public MP3Player(string pAlias)
		{
			_Alias = pAlias;
		}


		public bool Play(string pFileName)
		{
			StringBuilder shortPath = new StringBuilder(new string(' ', 256));
			// The short form contains no spaces, so it can go unquoted into the space-separated
			// MCI open command.
			GetShortPathName(pFileName, shortPath, shortPath.Capacity);

			// Open the file.
			Int32 retInt = mciSendString(string.Format("open {0} type MPEGVideo alias {1}", shortPath.ToString(), _Alias), buffer, 0, IntPtr.Zero);
			// Stays -1 if open fails, so Play then returns false.
			Int32 test = -1;
			
			if (retInt == 0)
			{
				test = mciSendString("status \"test.wav\" length", buffer, 256, IntPtr.Zero);
				Console.WriteLine(buffer.ToString());
				Console.WriteLine(test.ToString());
				test = mciSendString(string.Format("play {0} from 0", _Alias), buffer, 0, IntPtr.Zero);
				// A device that opened but does not play is closed again, so the alias is free.
				if (test != 0){mciSendString(string.Format("close {0}", _Alias), buffer, 0, IntPtr.Zero);}
			}

			// True only when the play command was accepted.
			return test == 0;

		}


		public bool Stop()
		{
			bool ret = false;

			// Close is tried only after a successful stop, so a failed stop leaves the device open
			// under the alias.
			if (mciSendString(string.Format("stop {0}", _Alias), buffer, 0, IntPtr.Zero) == 0) 
				ret = (mciSendString(string.Format("close {0}", _Alias), buffer, 0, IntPtr.Zero) == 0);

			return ret;
		}


	}
}
