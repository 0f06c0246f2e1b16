using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Writes a silent WAV file: 8000 Hz, 8 bit, mono, so 8000 bytes a second.
/// </summary>
static class Wav
{
	public static string Make(string file, double seconds)
	{
		int size = (int)(seconds * 8000);
		using (BinaryWriter w = new BinaryWriter(File.Create(file)))
		{
			w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + size); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
			w.Write(Encoding.ASCII.GetBytes("data")); w.Write(size); w.Write(new byte[size]);
		}
		return Path.GetFullPath(file);
	}
}
