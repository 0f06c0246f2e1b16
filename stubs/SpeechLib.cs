// Stand-in for SAPI (SpeechLib), written for this project: it hands the speech on to espeak-ng.
// The voices are espeak-ng's; speech into a file stream becomes a WAV file, speech with no stream
// goes to the sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SpeechLib
{
	public enum SpeechVoiceSpeakFlags { SVSFDefault = 0, SVSFlagsAsync = 1 }

	public enum SpeechStreamFileMode { SSFMCreateForWrite = 3 }

	public interface ISpeechObjectToken
	{
		string GetDescription(int Locale);
	}

	public interface ISpeechObjectTokens : IEnumerable
	{
		ISpeechObjectToken Item(int Index);
	}

	public interface SpFileStream
	{
		void Open(string FileName, SpeechStreamFileMode FileMode, bool DoEvents);
		void Close();
	}

	public interface SpVoice
	{
		ISpeechObjectToken Voice { get; set; }
		int Volume { get; set; }
		SpFileStream AudioOutputStream { get; set; }
		ISpeechObjectTokens GetVoices(string RequiredAttributes, string OptionalAttributes);
		int Speak(string Text, SpeechVoiceSpeakFlags Flags);
		bool WaitUntilDone(int msTimeout);
	}

	/// <summary>
	/// One espeak-ng voice: its language code and its name.
	/// </summary>
	public class SpObjectToken : ISpeechObjectToken
	{
		internal string language, name;

		public string GetDescription(int Locale) { return name; }
	}

	public class SpObjectTokens : ISpeechObjectTokens
	{
		internal List<SpObjectToken> tokens;

		public ISpeechObjectToken Item(int Index) { return tokens[Index]; }
		public IEnumerator GetEnumerator() { return tokens.GetEnumerator(); }
	}

	public class SpFileStreamClass : SpFileStream
	{
		internal string fileName;

		public void Open(string FileName, SpeechStreamFileMode FileMode, bool DoEvents)
		{
			fileName = FileName.Replace('\\', '/');
			System.IO.File.Create(fileName).Dispose();
		}
		/// <summary>
		/// Does nothing, unlike SAPI, which closes the stream; espeak-ng writes the file itself
		/// through the -w option.
		/// </summary>
		public void Close() { }
	}

	public class SpVoiceClass : SpVoice
	{
		Process speaking;

		public ISpeechObjectToken Voice { get; set; }
		public int Volume { get; set; } = 100;
		public SpFileStream AudioOutputStream { get; set; }

		static string Run(string arguments, string input, out Process process)
		{
			ProcessStartInfo info = new ProcessStartInfo("espeak-ng", arguments);
			info.UseShellExecute = false;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = input == null;
			info.RedirectStandardError = true;
			process = Process.Start(info);
			if (input == null)
				return process.StandardOutput.ReadToEnd();
			process.StandardInput.Write(input);
			process.StandardInput.Close();
			return null;
		}

		/// <summary>
		/// espeak-ng's voices, its default voice first.
		/// </summary>
		public ISpeechObjectTokens GetVoices(string RequiredAttributes, string OptionalAttributes)
		{
			// Both attribute arguments are ignored and every espeak-ng voice is returned, unlike
			// SAPI, where they filter the voice tokens.
			Process process;
			string[] lines = Run("--voices", null, out process).Split('\n');
			process.WaitForExit();
			SpObjectTokens voices = new SpObjectTokens();
			voices.tokens = lines.Skip(1).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				.Where(f => f.Length >= 5)
				.OrderBy(f => f[4] == "gmw/en" ? 0 : 1)
				.Select(f => new SpObjectToken { language = f[1], name = f[3].Replace('_', ' ') }).ToList();
			return voices;
		}

		public int Speak(string Text, SpeechVoiceSpeakFlags Flags)
		{
			string arguments = "-a " + Volume;
			if (Voice != null)
				arguments += " -v " + ((SpObjectToken)Voice).language;
			if (AudioOutputStream != null)
				arguments += " -w \"" + ((SpFileStreamClass)AudioOutputStream).fileName + "\"";
			Run(arguments, Text, out speaking);
			if ((Flags & SpeechVoiceSpeakFlags.SVSFlagsAsync) == 0)
				WaitUntilDone(-1);
			// Always 0, unlike SAPI, which returns the stream number of the speech.
			return 0;
		}

		public bool WaitUntilDone(int msTimeout)
		{
			if (speaking == null)
				return true;
			return speaking.WaitForExit(msTimeout < 0 ? int.MaxValue : msTimeout);
		}
	}
}
