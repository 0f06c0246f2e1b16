// Stand-in for DirectShow Editing Services (DexterLib), written for this project: a timeline of
// groups, tracks and sources kept in memory, times in 100 ns units, saved as plain XML. The members
// are those that DirectShowLibrary calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace DexterLib
{
	public enum TIMELINE_MAJOR_TYPE
	{
		TIMELINE_MAJOR_TYPE_TRACK = 2, TIMELINE_MAJOR_TYPE_SOURCE = 4, TIMELINE_MAJOR_TYPE_GROUP = 128
	}

	/// <summary>
	/// Empty here, unlike DirectShow's IGraphBuilder, which has the methods for building a filter
	/// graph; the graph handed out is the QuartzTypeLib renderer.
	/// </summary>
	public interface IGraphBuilder { }

	public interface IAMTimelineObj
	{
		void SetStartStop2(double start, double stop);
		void GetStartStop2(ref double start, ref double stop);
		void RemoveAll();
		void Remove();
	}

	public interface IAMTimelineGroup
	{
		void SetGroupName(string name);
		string GetGroupName();
		void SetMediaTypeForVB(int type);
	}

	public interface IAMTimelineComp
	{
		void VTrackInsBefore(IAMTimelineObj track, int priority);
		void VTrackGetCount(ref int count);
		void GetVTrack(out IAMTimelineObj track, int priority);
	}

	public interface IAMTimelineTrack
	{
		void SrcAdd(IAMTimelineObj source);
		void GetSrcAtTime2(out IAMTimelineObj source, double time, int direction);
		void GetNextSrcEx(IAMTimelineObj last, out IAMTimelineObj next);
		void GetSourcesCount(ref int count);
		void InsertSpace(long start, long end);
		void InsertSpace2(double start, double end);
		void ZeroBetween2(double start, double end);
	}

	public interface IAMTimelineSrc
	{
		void SetMediaName(string name);
		string GetMediaName();
		void SetMediaTimes2(double start, double stop);
		void GetMediaTimes2(ref double start, ref double stop);
	}

	public interface IAMTimelineSplittable
	{
		void SplitAt2(double time);
	}

	/// <summary>
	/// A node of the timeline: start and stop on the timeline, in 100 ns units.
	/// </summary>
	public abstract class TimelineNode : IAMTimelineObj
	{
		internal long start, stop;
		internal TimelineTrack track;

		internal static long Units(double seconds) { return (long)Math.Round(seconds * 1e7); }
		internal static double Seconds(long units) { return units / 1e7; }

		public void SetStartStop2(double start, double stop) { this.start = Units(start); this.stop = Units(stop); }
		public void GetStartStop2(ref double start, ref double stop) { start = Seconds(this.start); stop = Seconds(this.stop); }
		public virtual void RemoveAll() { Remove(); }
		public void Remove()
		{
			if (track != null)
				track.sources.Remove((TimelineSource)this);
			track = null;
		}
	}

	public class TimelineGroup : TimelineNode, IAMTimelineGroup, IAMTimelineComp
	{
		internal string name = "";
		internal int mediaType;
		internal List<TimelineTrack> tracks = new List<TimelineTrack>();

		public void SetGroupName(string name) { this.name = name; }
		public string GetGroupName() { return name; }
		public void SetMediaTypeForVB(int type) { mediaType = type; }
		public void VTrackInsBefore(IAMTimelineObj track, int priority)
		{
			tracks.Insert(priority < 0 || priority > tracks.Count ? tracks.Count : priority, (TimelineTrack)track);
		}
		public void VTrackGetCount(ref int count) { count = tracks.Count; }
		public void GetVTrack(out IAMTimelineObj track, int priority) { track = tracks[priority]; }
	}

	public class TimelineTrack : TimelineNode, IAMTimelineTrack, IAMTimelineSplittable
	{
		internal List<TimelineSource> sources = new List<TimelineSource>();

		/// <summary>
		/// The sources in the order of their start times.
		/// </summary>
		internal List<TimelineSource> Sorted() { return sources.OrderBy(s => s.start).ToList(); }

		public override void RemoveAll()
		{
			foreach (TimelineSource s in sources)
				s.track = null;
			sources.Clear();
		}
		public void SrcAdd(IAMTimelineObj source)
		{
			TimelineSource s = (TimelineSource)source;
			s.Remove();
			s.track = this;
			sources.Add(s);
		}
		/// <summary>
		/// The first source that starts at or after the time, else null.
		/// </summary>
		public void GetSrcAtTime2(out IAMTimelineObj source, double time, int direction)
		{
			// The direction argument is ignored, while in DES it sets how the search runs. A
			// source that began before the time and still covers it is skipped: with sources at
			// 0–5 s and 5–10 s, asking for 3 s gives the second one.
			long t = Units(time);
			source = Sorted().FirstOrDefault(s => s.start >= t);
		}
		public void GetNextSrcEx(IAMTimelineObj last, out IAMTimelineObj next)
		{
			List<TimelineSource> sorted = Sorted();
			int i = last == null ? 0 : sorted.IndexOf((TimelineSource)last) + 1;
			next = (last == null || i > 0) && i < sorted.Count ? sorted[i] : null;
		}
		public void GetSourcesCount(ref int count) { count = sources.Count; }
		public void InsertSpace(long start, long end)
		{
			foreach (TimelineSource s in sources.Where(s => s.start >= start))
			{
				s.start += end - start;
				s.stop += end - start;
			}
		}
		public void InsertSpace2(double start, double end) { InsertSpace(Units(start), Units(end)); }
		/// <summary>
		/// Empties the range: sources inside it go, sources across its edges are trimmed or split.
		/// </summary>
		public void ZeroBetween2(double start, double end)
		{
			long a = Units(start), b = Units(end);
			foreach (TimelineSource s in Sorted())
			{
				if (s.stop <= a || s.start >= b)
					continue;
				if (s.start < a && s.stop > b)
					s.Split(b);
				if (s.start < a)
					s.Trim(s.start, a);
				else if (s.stop > b)
					s.Trim(b, s.stop);
				else
					s.Remove();
			}
		}
		public void SplitAt2(double time)
		{
			long t = Units(time);
			TimelineSource s = sources.FirstOrDefault(x => x.start < t && x.stop > t);
			if (s != null)
				s.Split(t);
		}
	}

	public class TimelineSource : TimelineNode, IAMTimelineSrc, IAMTimelineSplittable
	{
		internal string mediaName = "";
		internal long mediaStart, mediaStop;

		public void SetMediaName(string name) { mediaName = name; }
		public string GetMediaName() { return mediaName; }
		public void SetMediaTimes2(double start, double stop) { mediaStart = Units(start); mediaStop = Units(stop); }
		public void GetMediaTimes2(ref double start, ref double stop) { start = Seconds(mediaStart); stop = Seconds(mediaStop); }

		/// <summary>
		/// Media time at a timeline time within the source; the media times follow the timeline times.
		/// </summary>
		long MediaAt(long t)
		{
			return stop == start ? mediaStart : mediaStart + (mediaStop - mediaStart) * (t - start) / (stop - start);
		}

		internal void Trim(long newStart, long newStop)
		{
			long ms = MediaAt(newStart), me = MediaAt(newStop);
			start = newStart; stop = newStop; mediaStart = ms; mediaStop = me;
		}

		/// <summary>
		/// Cuts the source at t: it keeps the part before, a new source on the same track the rest.
		/// </summary>
		internal void Split(long t)
		{
			TimelineSource rest = new TimelineSource();
			rest.mediaName = mediaName;
			rest.start = t; rest.stop = stop; rest.mediaStart = MediaAt(t); rest.mediaStop = mediaStop;
			Trim(start, t);
			if (track != null)
				track.SrcAdd(rest);
		}

		public void SplitAt2(double time)
		{
			long t = Units(time);
			if (t > start && t < stop)
				Split(t);
		}
	}

	public class AMTimelineClass
	{
		internal List<TimelineGroup> groups = new List<TimelineGroup>();

		public void ClearAllGroups() { groups.Clear(); }
		public void CreateEmptyNode(out IAMTimelineObj node, TIMELINE_MAJOR_TYPE type)
		{
			switch (type)
			{
				case TIMELINE_MAJOR_TYPE.TIMELINE_MAJOR_TYPE_GROUP: node = new TimelineGroup(); break;
				case TIMELINE_MAJOR_TYPE.TIMELINE_MAJOR_TYPE_TRACK: node = new TimelineTrack(); break;
				case TIMELINE_MAJOR_TYPE.TIMELINE_MAJOR_TYPE_SOURCE: node = new TimelineSource(); break;
				default: throw new NotSupportedException(type.ToString());
			}
		}
		public void AddGroup(IAMTimelineObj group) { groups.Add((TimelineGroup)group); }
		public void GetGroupCount(ref int count) { count = groups.Count; }
		public void GetGroup(out IAMTimelineObj group, int index) { group = groups[index]; }
		/// <summary>
		/// The end of the last source, in 100 ns units.
		/// </summary>
		public void GetDuration(ref long duration)
		{
			duration = groups.SelectMany(g => g.tracks).SelectMany(t => t.sources).Select(s => s.stop).DefaultIfEmpty(0).Max();
		}
		public void GetDuration2(ref double duration)
		{
			long units = 0;
			GetDuration(ref units);
			duration = TimelineNode.Seconds(units);
		}
	}

	/// <summary>
	/// Writes a timeline as XML and reads it back, times in 100 ns units.
	/// </summary>
	public class Xml2DexClass
	{
		/// <summary>
		/// Writes this stub's own timeline/group/track/clip layout, not the XTL format that DES
		/// reads and writes, so these files load only through ReadXMLFile below.
		/// </summary>
		public void WriteXMLFile(AMTimelineClass timeline, string filename)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("timeline"));
			foreach (TimelineGroup g in timeline.groups)
			{
				XmlElement group = (XmlElement)root.AppendChild(doc.CreateElement("group"));
				group.SetAttribute("name", g.name);
				group.SetAttribute("type", g.mediaType.ToString());
				foreach (TimelineTrack t in g.tracks)
				{
					XmlElement track = (XmlElement)group.AppendChild(doc.CreateElement("track"));
					foreach (TimelineSource s in t.Sorted())
					{
						XmlElement clip = (XmlElement)track.AppendChild(doc.CreateElement("clip"));
						clip.SetAttribute("src", s.mediaName);
						clip.SetAttribute("start", s.start.ToString());
						clip.SetAttribute("stop", s.stop.ToString());
						clip.SetAttribute("mstart", s.mediaStart.ToString());
						clip.SetAttribute("mstop", s.mediaStop.ToString());
					}
				}
			}
			doc.Save(filename);
		}

		public void ReadXMLFile(AMTimelineClass timeline, string filename)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(filename);
			foreach (XmlElement group in doc.SelectNodes("/timeline/group"))
			{
				TimelineGroup g = new TimelineGroup();
				g.name = group.GetAttribute("name");
				g.mediaType = int.Parse(group.GetAttribute("type"));
				foreach (XmlElement track in group.SelectNodes("track"))
				{
					TimelineTrack t = new TimelineTrack();
					foreach (XmlElement clip in track.SelectNodes("clip"))
					{
						TimelineSource s = new TimelineSource();
						s.mediaName = clip.GetAttribute("src");
						s.start = long.Parse(clip.GetAttribute("start"));
						s.stop = long.Parse(clip.GetAttribute("stop"));
						s.mediaStart = long.Parse(clip.GetAttribute("mstart"));
						s.mediaStop = long.Parse(clip.GetAttribute("mstop"));
						t.SrcAdd(s);
					}
					g.tracks.Add(t);
				}
				timeline.groups.Add(g);
			}
		}
	}

	/// <summary>
	/// Hands back a filter graph (the QuartzTypeLib stand-in) as long as the timeline, or as the
	/// part of it in the render range.
	/// </summary>
	public class RenderEngineClass
	{
		AMTimelineClass timeline;
		double rangeStart, rangeStop = -1;

		public void SetTimelineObject(AMTimelineClass timeline) { this.timeline = timeline; }
		/// <summary>
		/// Does nothing, unlike DES, where it builds the front of the filter graph from the
		/// timeline.
		/// </summary>
		public void ConnectFrontEnd() { }
		public void SetRenderRange2(double start, double stop) { rangeStart = start; rangeStop = stop; }
		/// <summary>
		/// Does nothing, unlike DES, where it connects the graph's output pins to renderers.
		/// </summary>
		public void RenderOutputPins() { }
		public void GetFilterGraph(out IGraphBuilder graph)
		{
			double duration = 0;
			timeline.GetDuration2(ref duration);
			if (rangeStop >= 0 && rangeStop < duration)
				duration = rangeStop;
			// Each call makes a new graph holding only a length, whereas DES hands back the graph
			// it built. For example, a 10 s timeline with a range of 2 to 6 s gives 4 s.
			QuartzTypeLib.FilgraphManagerClass filgraph = new QuartzTypeLib.FilgraphManagerClass();
			filgraph.duration = Math.Max(0, duration - rangeStart);
			graph = filgraph;
		}
	}

	/// <summary>
	/// The length of a WAV file from its header, in seconds; files of other kinds have none.
	/// </summary>
	public class MediaDetClass
	{
		public string Filename { get; set; }

		static string Tag(BinaryReader r) { return System.Text.Encoding.ASCII.GetString(r.ReadBytes(4)); }

		/// <summary>
		/// Only WAV files get a length here, and other files give 0; DES's MediaDet reports the
		/// stream length of any media it can parse.
		/// </summary>
		public double StreamLength
		{
			get
			{
				using (BinaryReader r = new BinaryReader(File.OpenRead(Filename)))
				{
					if (r.BaseStream.Length < 12 || Tag(r) != "RIFF")
						return 0;
					r.ReadBytes(8);
					int byteRate = 0;
					while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
					{
						string id = Tag(r);
						uint size = r.ReadUInt32();
						if (id == "data")
							return byteRate == 0 ? 0 : Math.Min(size, r.BaseStream.Length - r.BaseStream.Position) / (double)byteRate;
						byte[] chunk = r.ReadBytes((int)size + (int)(size & 1));
						if (id == "fmt " && chunk.Length >= 12)
							byteRate = BitConverter.ToInt32(chunk, 8);
					}
					return 0;
				}
			}
		}
	}
}
