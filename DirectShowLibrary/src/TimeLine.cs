/*
 * Wraps a DirectShow Editing Services timeline of named groups, each holding numbered tracks, and
 * edits it in frames that are converted to seconds at a fixed fps. Clips are described by
 * MediaObject values built fresh from the timeline's sources. Edits on an existing clip find its
 * source again by kind, track index and start frame through getTrack and getSource, so a
 * MediaObject only matches the timeline until that clip moves. Removing clips or space shifts the
 * following sources one after another. Copies and merges pass through a temp.xml file in the
 * working directory, and rendering keeps the built filter graph in oIGraphBuilder.
 */
using System;
using System.Collections;
using DexterLib;

namespace DirectShowLibrary
{
	public class TimeLine : ITimeLine
	{
		/// <summary>
		/// Flag passed to every GetSrcAtTime2 lookup in this class.
		/// </summary>
		private const int TFF_ANYSRC = 1;

		private AMTimelineClass oAMTimelineClass;
		/// <summary>
		/// Null until one of the render overloads runs; each render call replaces it with the graph
		/// of the newly built engine.
		/// </summary>
		private IGraphBuilder oIGraphBuilder;
		public IGraphBuilder GraphBuilderObject
		{
			get
			{
				return oIGraphBuilder;
			}
		}
		/// <summary>
		/// Frames per second for every frame and second conversion here and in MediaObject; being
		/// static, it is shared by all instances.
		/// </summary>
		public static uint fps = 25;
		/// <summary>
		/// Track counts used only by the parameterless constructor when it builds a fresh timeline.
		/// </summary>
		public static int	audioTracks = 3;
		public static int	imageTracks = 2;

		/// <summary>
		/// Loads a timeline saved as XML by saveTimeLine; its groups and tracks come from the file,
		/// so the track counts above do not apply.
		/// </summary>
		public TimeLine(string filename)
		{
			oAMTimelineClass = new AMTimelineClass();
			oAMTimelineClass.ClearAllGroups();

			Xml2DexClass xmldex = new Xml2DexClass();
			xmldex.ReadXMLFile(oAMTimelineClass, filename);
		}

		public void clearAll()
		{
			// getAllMediaObjects returns a snapshot list, and removing without closing the gap
			// moves no other clip, so the list stays true while it is walked.
			foreach(MediaObject oMediaObject in this.getAllMediaObjects())
			{
				this.removeObject(oMediaObject, false);
			}
		}

		/// <summary>
		/// Builds an empty timeline with an "Image" group and an "Audio" group. The names matter
		/// because track lookups map a group to a kind by name alone.
		/// </summary>
		public TimeLine()
		{
			oAMTimelineClass = new AMTimelineClass();
			oAMTimelineClass.ClearAllGroups();

			IAMTimelineObj nodeGroup;
			oAMTimelineClass.CreateEmptyNode(out nodeGroup, TIMELINE_MAJOR_TYPE.TIMELINE_MAJOR_TYPE_GROUP);
			((IAMTimelineGroup)nodeGroup).SetGroupName("Image");
			((IAMTimelineGroup)nodeGroup).SetMediaTypeForVB(0);
			oAMTimelineClass.AddGroup(nodeGroup);

			IAMTimelineObj nodeGroup2;
			oAMTimelineClass.CreateEmptyNode(out nodeGroup2, TIMELINE_MAJOR_TYPE.TIMELINE_MAJOR_TYPE_GROUP);
			((IAMTimelineGroup)nodeGroup2).SetGroupName("Audio");
			((IAMTimelineGroup)nodeGroup2).SetMediaTypeForVB(1);
			oAMTimelineClass.AddGroup(nodeGroup2);

			IAMTimelineObj nodeTrack;
			// Each new track is inserted before position i, which is the current count, so it
			// takes index i and tracks are numbered in creation order.
			for(int i=0; i < audioTracks; i++)
			{
				oAMTimelineClass.CreateEmptyNode(out nodeTrack, TIMELINE_MAJOR_TYPE.TIMELINE_MAJOR_TYPE_TRACK);
				((IAMTimelineComp) nodeGroup2).VTrackInsBefore(nodeTrack, i);
			}

			for(int i=0; i < imageTracks; i++)
			{
				oAMTimelineClass.CreateEmptyNode(out nodeTrack, TIMELINE_MAJOR_TYPE.TIMELINE_MAJOR_TYPE_TRACK);
				((IAMTimelineComp) nodeGroup).VTrackInsBefore(nodeTrack, i);
			}
		}

		/// <summary>
		/// Wraps an existing timeline object as it is; concatenateTimeLines uses this for its
		/// merged result.
		/// </summary>
		public TimeLine(AMTimelineClass oTimeLine)
		{
			oAMTimelineClass = oTimeLine;
		}

		/// <summary>
		/// Finds the first group whose name maps to the kind, then its track at index. Returns null
		/// if no group matches or the index is not below the track count, e.g. index 3 in the
		/// default three-track audio group.
		/// </summary>
		private IAMTimelineObj getTrack(KindOfMedia eKindOfMedia, int index)
		{
			int cGroups = 0;
			oAMTimelineClass.GetGroupCount(ref cGroups);

			IAMTimelineObj nodeGroup = null;

			// The loop ends as soon as a matching group is kept, because a non-matching one is
			// reset to null.
			for (int i = 0; i < cGroups && nodeGroup == null; i++)
			{
				oAMTimelineClass.GetGroup(out nodeGroup, i);
				String name = ((IAMTimelineGroup) nodeGroup).GetGroupName();

				if( this.StringToEnum(name) != eKindOfMedia )
					nodeGroup = null;
			}

			if(nodeGroup == null)
				return null;

			int cVTracks=0;
			((IAMTimelineComp) nodeGroup).VTrackGetCount(ref cVTracks);

			if(cVTracks <= index)
				return null;

			IAMTimelineObj nodeTrack;
			((IAMTimelineComp) nodeGroup).GetVTrack(out nodeTrack, index);

			return nodeTrack;
		}

		/// <summary>
		/// Unlike getTrack, collects the tracks of every group that maps to the kind, not only the
		/// first, in group then track order.
		/// </summary>
		private ArrayList getTracks(KindOfMedia eKindOfMedia)
		{
			ArrayList VTracks = new ArrayList();

			int cGroups = 0;
			oAMTimelineClass.GetGroupCount(ref cGroups);

			for (int i = 0; i < cGroups; i++)
			{
				IAMTimelineObj nodeGroup;
				oAMTimelineClass.GetGroup(out nodeGroup, i);
				String name = ((IAMTimelineGroup) nodeGroup).GetGroupName();
				KindOfMedia eCurrentKindOfMedia = this.StringToEnum(name);

				if( eKindOfMedia == eCurrentKindOfMedia )
				{
					int cVTracks=0;
					((IAMTimelineComp) nodeGroup).VTrackGetCount(ref cVTracks);

					for (int j = 0; j < cVTracks; j++)
					{
						IAMTimelineObj nodeTrack;
						((IAMTimelineComp) nodeGroup).GetVTrack(out nodeTrack, j);
						VTracks.Add(nodeTrack);
					}
				}
			}
			return VTracks;
		}

		/// <summary>
		/// All tracks of all groups, in group order then track order; the whole-timeline overloads
		/// work from this list.
		/// </summary>
		private ArrayList getAllTracks()
		{
			ArrayList VTracks = new ArrayList();

			int cGroups = 0;
			oAMTimelineClass.GetGroupCount(ref cGroups);

			for (int i = 0; i < cGroups; i++)
			{
				IAMTimelineObj nodeGroup;
				oAMTimelineClass.GetGroup(out nodeGroup, i);

				int cVTracks=0;
				((IAMTimelineComp) nodeGroup).VTrackGetCount(ref cVTracks);

				for (int j = 0; j < cVTracks; j++)
				{
					IAMTimelineObj nodeTrack;
					((IAMTimelineComp) nodeGroup).GetVTrack(out nodeTrack, j);
					VTracks.Add(nodeTrack);
				}
			}
			return VTracks;
		}

		/// <summary>
		/// Finds the live source for a clip by asking its track what lies at the clip's start time.
		/// Returns null if the track is missing, and the lookup itself can also yield null.
		/// </summary>
		private IAMTimelineObj getSource(MediaObject oMediaObject)
		{
			IAMTimelineObj nodeTrack = getTrack(oMediaObject.eKindOfMedia, oMediaObject.index);
			if( nodeTrack == null)
				return null;

			double time = this.FrameToTime(oMediaObject.startFrame);
			IAMTimelineObj Source;
			((IAMTimelineTrack) nodeTrack).GetSrcAtTime2(out Source, time, TFF_ANYSRC);
			return Source;
		}

		/// <summary>
		/// Only the exact, case-sensitive name "Audio" gives Audio; every other group name counts
		/// as Image.
		/// </summary>
		private KindOfMedia StringToEnum(string value)
		{
			if(value.Equals("Audio"))
				return KindOfMedia.Audio;
			else
				return KindOfMedia.Image;
		}

		private string EnumToString(KindOfMedia eKindOfMedia)
		{
			switch(eKindOfMedia)
			{
				case KindOfMedia.Audio:
					return "Audio";
				default:
					return "Image";
			}
		}

		/// <summary>
		/// Rounds off the floating-point error, then truncates toward zero: 1.16 s at 25 fps gives
		/// frame 29 (not 28.999...), 1.999 s gives frame 49, not 50.
		/// </summary>
		private long TimeToFrame(double time)
		{
			return (long)Math.Round(time * TimeLine.fps, 6);
		}

		/// <summary>
		/// Frame 30 at 25 fps gives 1.2 s; every edit below passes seconds to the timeline through
		/// this.
		/// </summary>
		private double FrameToTime(long Frame)
		{
			return (double)Frame / (double)TimeLine.fps;
		}

		/// <summary>
		/// Adds the clip's media slice at its start frame on its track. Requires the kind and index
		/// to name an existing track.
		/// </summary>
		public void addObject(MediaObject oMediaObject)
		{
			if(oMediaObject == null)
				return;

			IAMTimelineObj nodeTrack = getTrack(oMediaObject.eKindOfMedia, oMediaObject.index);

			IAMTimelineObj Source;
			oAMTimelineClass.CreateEmptyNode(out Source, TIMELINE_MAJOR_TYPE.TIMELINE_MAJOR_TYPE_SOURCE);
			((IAMTimelineSrc) Source).SetMediaName(oMediaObject.filename);

			// Example: startObjectFrame 25, frameCount 100 and startFrame 50 give media times
			// 1.0–5.0 s inside the file and timeline times 2.0–6.0 s.
			double obj_StartTime = this.FrameToTime(oMediaObject.startObjectFrame);
			double obj_StopTime = this.FrameToTime(oMediaObject.startObjectFrame + oMediaObject.frameCount);

			((IAMTimelineSrc) Source).SetMediaTimes2(obj_StartTime, obj_StopTime);

			double tl_StartTime = this.FrameToTime(oMediaObject.startFrame);
			double tl_StopTime = this.FrameToTime(oMediaObject.startFrame + oMediaObject.frameCount);

			Source.SetStartStop2(tl_StartTime, tl_StopTime);

			// If a source found at the new start begins before the new clip's end, a gap of
			// tl_StopTime - s seconds opens at the new start to push it right. With an existing
			// clip at 2.0–4.0 and a new one at 2.0–6.0, the gap is 2.0–6.0 and the old clip moves
			// to 6.0.
			IAMTimelineObj trackSource = null;
			((IAMTimelineTrack)nodeTrack).GetSrcAtTime2(out trackSource, tl_StartTime, TFF_ANYSRC);
			if(trackSource != null)
			{
				double s=0, e=0;
				trackSource.GetStartStop2( ref s, ref e);
				if(s < tl_StopTime)
					((IAMTimelineTrack)nodeTrack).InsertSpace2(tl_StartTime, tl_StartTime + tl_StopTime-s);
			}
			((IAMTimelineTrack)nodeTrack).SrcAdd(Source);
		}

		/// <summary>
		/// Removing before adding keeps the old clip from being pushed aside by the new one when
		/// the two overlap. With remove set the gap closes first, so startFrame is read against the
		/// shifted timeline. The same media slice is reused at the new kind, track and start.
		/// </summary>
		public MediaObject cutAndPasteObject(MediaObject oMediaObject, KindOfMedia eKindOfMedia, int index, long startFrame, bool remove)
		{
			removeObject(oMediaObject, remove);
			MediaObject obj = new MediaObject(oMediaObject.filename, eKindOfMedia, index, startFrame, oMediaObject.startObjectFrame, oMediaObject.frameCount);
			addObject(obj);
			return obj;
		}

		/// <summary>
		/// With begin set, the start stays and the end moves. Otherwise the end stays and the front
		/// is trimmed: 100 frames at start 50 and offset 25, resized to 60, give diff 40, start 90
		/// and offset 65, still ending at 150.
		/// </summary>
		public MediaObject resizeObject(MediaObject oMediaObject, long FrameCount, bool begin, bool autosize)
		{
			// With autosize, removal closes the gap, and addObject then finds the next clip at the
			// same start and opens a gap of the new length. So with begin set, a cut from 100 to
			// 60 frames leaves the following clips 40 frames earlier.
			this.removeObject(oMediaObject,autosize);
			MediaObject obj = null;
			try
			{
				if(begin)
				{
					obj = new MediaObject(oMediaObject.filename, oMediaObject.eKindOfMedia, oMediaObject.index, oMediaObject.startFrame, oMediaObject.startObjectFrame, FrameCount);
				}
				else
				{
					long diff = oMediaObject.frameCount - FrameCount;
					long startFrame = oMediaObject.startFrame + diff;
					long startObjectFrame = oMediaObject.startObjectFrame + diff;
					obj = new MediaObject(oMediaObject.filename, oMediaObject.eKindOfMedia, oMediaObject.index, startFrame, startObjectFrame, FrameCount);
				}
			}
			catch(System.Exception)
			{
				// The new slice failed the MediaObject length check, so the original clip is added
				// back at its own start and returned unchanged.
				this.addObject(oMediaObject);
				return oMediaObject;
			}
			this.addObject(obj);
			return obj;
		}

		/// <summary>
		/// Takes the clip's source off its track; with remove set, the clips that follow end to end
		/// shift left by the clip's length. Requires the clip to be found by getSource.
		/// </summary>
		public void removeObject(MediaObject oMediaObject, bool remove)
		{
			IAMTimelineObj nodeTrack = getTrack(oMediaObject.eKindOfMedia, oMediaObject.index);
			IAMTimelineObj Source = getSource(oMediaObject);
			
			if(remove)
			{
				double obj_Start = 0;
				double obj_Stop = 0;
				Source.GetStartStop2(ref obj_Start, ref obj_Stop);
				double diff = obj_Stop-obj_Start;

				Source.RemoveAll();

				// Each step looks up the source at the previous clip's old stop time. Removing
				// 2.0–6.0 moves a clip at 6.0–8.0 to 2.0–4.0, and the search goes on at 8.0. It
				// ends when the lookup returns null.
				IAMTimelineObj trackSource = null;
				((IAMTimelineTrack)nodeTrack).GetSrcAtTime2(out trackSource, obj_Stop, TFF_ANYSRC);
			
				while(trackSource != null)
				{
					obj_Start = 0;
					obj_Stop = 0;	
					trackSource.GetStartStop2(ref obj_Start, ref obj_Stop);	
					trackSource.SetStartStop2(obj_Start - diff, obj_Stop - diff);	
					((IAMTimelineTrack)nodeTrack).GetSrcAtTime2(out trackSource, obj_Stop, TFF_ANYSRC);
				}
			}
			else
				Source.RemoveAll();
		}

		/// <summary>
		/// Applies the single-track overload to each track of each group, passing the group's kind
		/// and the track's position. That overload finds the track again through getTrack.
		/// </summary>
		public void insertSpace(long startFrame, long endFrame)
		{
			int cGroups = 0;
			oAMTimelineClass.GetGroupCount(ref cGroups);

			for (int i = 0; i < cGroups; i++)
			{
				IAMTimelineObj nodeGroup;
				oAMTimelineClass.GetGroup(out nodeGroup, i);
				String name = ((IAMTimelineGroup) nodeGroup).GetGroupName();
				KindOfMedia eCurrentKindOfMedia = this.StringToEnum(name);

				int cVTracks=0;
				((IAMTimelineComp) nodeGroup).VTrackGetCount(ref cVTracks);

				for (int j = 0; j < cVTracks; j++)
				{
					this.insertSpace(eCurrentKindOfMedia, j, startFrame, endFrame);
				}
			}
		}

		/// <summary>
		/// Same as above, but only for groups whose name maps to the kind.
		/// </summary>
		public void insertSpace(KindOfMedia eKindOfMedia, long startFrame, long endFrame)
		{
			int cGroups = 0;
			oAMTimelineClass.GetGroupCount(ref cGroups);

			for (int i = 0; i < cGroups; i++)
			{
				IAMTimelineObj nodeGroup;
				oAMTimelineClass.GetGroup(out nodeGroup, i);
				String name = ((IAMTimelineGroup) nodeGroup).GetGroupName();
				KindOfMedia eCurrentKindOfMedia = this.StringToEnum(name);

				if(eKindOfMedia == eCurrentKindOfMedia)
				{
					int cVTracks=0;
					((IAMTimelineComp) nodeGroup).VTrackGetCount(ref cVTracks);

					for (int j = 0; j < cVTracks; j++)
					{
						this.insertSpace(eKindOfMedia, j, startFrame, endFrame);
					}
				}
			}
		}

		/// <summary>
		/// Opens a gap on one track between the two frames converted to seconds: frames 50 to 75
		/// become 2.0 to 3.0 s. Requires an existing track.
		/// </summary>
		public void insertSpace(KindOfMedia eKindOfMedia, int index, long startFrame, long endFrame)
		{
			IAMTimelineObj trackTo = getTrack(eKindOfMedia, index);

			double start = this.FrameToTime(startFrame);
			double end = this.FrameToTime(endFrame);
			((IAMTimelineTrack) trackTo).InsertSpace2(start, end);
		}

		/// <summary>
		/// Rebuilds a MediaObject from the source that the lookup returns for the frame. Timeline
		/// start and length come from the source's start and stop, and the offset comes from its
		/// media times, all rounded back to frames. Returns null if the track or source is missing;
		/// the MediaObject constructor can still throw on its length check.
		/// </summary>
		public MediaObject getMediaObject(KindOfMedia eKindOfMedia, int index, long startFrame)
		{
			double time = this.FrameToTime(startFrame);

			IAMTimelineObj nodeTrack = getTrack(eKindOfMedia, index);

			if(nodeTrack == null)
				return null;

			IAMTimelineObj source;
			((IAMTimelineTrack) nodeTrack).GetSrcAtTime2(out source, time, TFF_ANYSRC);

			if(source == null)
				return null;

			string filename = ((IAMTimelineSrc) source).GetMediaName();
			double obj_Start = 0;
			double obj_Stop = 0;
			source.GetStartStop2(ref obj_Start, ref obj_Stop);

			long tl_StartFrame = this.TimeToFrame(obj_Start);
			long frameCount = this.TimeToFrame(obj_Stop) - tl_StartFrame;

			((IAMTimelineSrc) source).GetMediaTimes2(ref obj_Start, ref obj_Stop);

			// obj_Start now holds the media start time, because GetMediaTimes2 writes into the
			// same variables.
			long obj_StartFrame = this.TimeToFrame(obj_Start);

			MediaObject oMediaObject = new MediaObject(filename, eKindOfMedia, index, tl_StartFrame, obj_StartFrame, frameCount);

			return oMediaObject;
		}

		/// <summary>
		/// Returns new MediaObject values for every source in every track, so the list is a
		/// snapshot that later edits do not update. A clip's index is its track's position within
		/// its group.
		/// </summary>
		public ArrayList getAllMediaObjects()
		{
			ArrayList mediaObjects = new ArrayList();

			int cGroups = 0;
			oAMTimelineClass.GetGroupCount(ref cGroups);

			for (int i = 0; i < cGroups; i++)
			{
				IAMTimelineObj nodeGroup;
				oAMTimelineClass.GetGroup(out nodeGroup, i);
				String name = ((IAMTimelineGroup) nodeGroup).GetGroupName();
				KindOfMedia eKindOfMedia = this.StringToEnum(name);
				int cVTracks=0;
				((IAMTimelineComp) nodeGroup).VTrackGetCount(ref cVTracks);

				for (int j = 0; j < cVTracks; j++)
				{
					IAMTimelineObj nodeTrack;
					((IAMTimelineComp) nodeGroup).GetVTrack(out nodeTrack, j);
					int cSources = 0;
					((IAMTimelineTrack) nodeTrack).GetSourcesCount(ref cSources);

					// GetNextSrcEx with null yields the first source, and each call after that
					// passes the last one to get the next, cSources times.
					IAMTimelineObj previousSource = null;

					for(int k = 0; k < cSources; k++)
					{
						IAMTimelineObj Source;
						((IAMTimelineTrack) nodeTrack).GetNextSrcEx(previousSource, out Source);
						previousSource = Source;

						string filename = ((IAMTimelineSrc) Source).GetMediaName();
						double obj_Start = 0;
						double obj_Stop = 0;
						Source.GetStartStop2(ref obj_Start, ref obj_Stop);

						long tl_StartFrame = this.TimeToFrame(obj_Start);
						long frameCount = this.TimeToFrame(obj_Stop) - tl_StartFrame;

						((IAMTimelineSrc) Source).GetMediaTimes2(ref obj_Start, ref obj_Stop);

						long obj_StartFrame = this.TimeToFrame(obj_Start);

						MediaObject oMediaObject = new MediaObject(filename, eKindOfMedia, j, tl_StartFrame, obj_StartFrame, frameCount);
						mediaObjects.Add(oMediaObject);
					}
				}
			}

			return mediaObjects;
		}

		/// <summary>
		/// Calls ZeroBetween2 over the range on every track; unlike removeSpace, no source is
		/// shifted afterwards.
		/// </summary>
		public void clearSpace(long startFrame, long EndFrame)
		{
			ArrayList Tracks = this.getAllTracks();

			System.Collections.IEnumerator trackenum = Tracks.GetEnumerator();

			while(trackenum.MoveNext())
			{
				IAMTimelineObj nodeTrack = (IAMTimelineObj) trackenum.Current;
				((IAMTimelineTrack) nodeTrack).ZeroBetween2(this.FrameToTime(startFrame), this.FrameToTime(EndFrame));
			}
		}

		/// <summary>
		/// Same as above, limited to the tracks of every group that maps to the kind.
		/// </summary>
		public void clearSpace(KindOfMedia eKindOfMedia, long startFrame, long endFrame)
		{
			ArrayList Tracks = this.getTracks(eKindOfMedia);

			System.Collections.IEnumerator trackenum = Tracks.GetEnumerator();

			while(trackenum.MoveNext())
			{
				IAMTimelineObj nodeTrack = (IAMTimelineObj) trackenum.Current;
				((IAMTimelineTrack) nodeTrack).ZeroBetween2(this.FrameToTime(startFrame), this.FrameToTime(endFrame));
			}
		}

		/// <summary>
		/// Single-track form; requires an existing track.
		/// </summary>
		public void clearSpace(KindOfMedia eKindOfMedia, int index, long startFrame, long endFrame)
		{
			IAMTimelineObj nodeTrack = getTrack(eKindOfMedia, index);
			((IAMTimelineTrack) nodeTrack).ZeroBetween2(this.FrameToTime(startFrame), this.FrameToTime(endFrame));
		}

		/// <summary>
		/// Clears the range on every track, then shifts the sources from the range start onward
		/// left by the range's length. Removing frames 50–100 gives 2.0 s, so a clip at 4.0–6.0
		/// moves to 2.0–4.0.
		/// </summary>
		public void removeSpace(long startFrame, long endFrame)
		{
			double timeLength = this.FrameToTime(endFrame - startFrame);
			ArrayList Tracks = this.getAllTracks();

			System.Collections.IEnumerator trackenum = Tracks.GetEnumerator();

			while(trackenum.MoveNext())
			{
				IAMTimelineObj nodeTrack = (IAMTimelineObj) trackenum.Current;
				((IAMTimelineTrack) nodeTrack).ZeroBetween2(this.FrameToTime(startFrame), this.FrameToTime(endFrame));
				// The walk follows sources end to end by querying at each moved source's old stop
				// time, and stops when the lookup returns null.
				IAMTimelineObj Source = null;
				((IAMTimelineTrack) nodeTrack).GetSrcAtTime2(out Source, this.FrameToTime(startFrame), TFF_ANYSRC);
			
				while(Source != null)
				{
					double obj_Start = 0;
					double obj_Stop = 0;	
					Source.GetStartStop2(ref obj_Start, ref obj_Stop);	
					Source.SetStartStop2(obj_Start - timeLength, obj_Stop - timeLength);	
					((IAMTimelineTrack) nodeTrack).GetSrcAtTime2(out Source, obj_Stop, TFF_ANYSRC);
				}
			}
		}

		/// <summary>
		/// Same clear-and-shift as above, for the tracks of every group that maps to the kind.
		/// </summary>
		public void removeSpace(KindOfMedia eKindOfMedia, long startFrame, long endFrame)
		{
			double timeLength = this.FrameToTime(endFrame - startFrame);
			ArrayList Tracks = this.getTracks(eKindOfMedia);

			System.Collections.IEnumerator trackenum = Tracks.GetEnumerator();

			while(trackenum.MoveNext())
			{
				IAMTimelineObj nodeTrack = (IAMTimelineObj) trackenum.Current;
				((IAMTimelineTrack) nodeTrack).ZeroBetween2(this.FrameToTime(startFrame), this.FrameToTime(endFrame));

				IAMTimelineObj Source = null;
				((IAMTimelineTrack) nodeTrack).GetSrcAtTime2(out Source, this.FrameToTime(startFrame), TFF_ANYSRC);
			
				while(Source != null)
				{
					double obj_Start = 0;
					double obj_Stop = 0;	
					Source.GetStartStop2(ref obj_Start, ref obj_Stop);	
					Source.SetStartStop2(obj_Start - timeLength, obj_Stop - timeLength);	
					((IAMTimelineTrack) nodeTrack).GetSrcAtTime2(out Source, obj_Stop, TFF_ANYSRC);
				}
			}
		}

		/// <summary>
		/// Single-track form of the same clear-and-shift; requires an existing track.
		/// </summary>
		public void removeSpace(KindOfMedia eKindOfMedia, int index, long startFrame, long endFrame)
		{
			double timeLength = this.FrameToTime(endFrame - startFrame);

			IAMTimelineObj nodeTrack = getTrack(eKindOfMedia, index);
			((IAMTimelineTrack) nodeTrack).ZeroBetween2(this.FrameToTime(startFrame), this.FrameToTime(endFrame));

			IAMTimelineObj Source = null;
			((IAMTimelineTrack) nodeTrack).GetSrcAtTime2(out Source, this.FrameToTime(startFrame), TFF_ANYSRC);
			
			while(Source != null)
			{
				double obj_Start = 0;
				double obj_Stop = 0;	
				Source.GetStartStop2(ref obj_Start, ref obj_Stop);	
				Source.SetStartStop2(obj_Start - timeLength, obj_Stop - timeLength);	
				((IAMTimelineTrack) nodeTrack).GetSrcAtTime2(out Source, obj_Stop, TFF_ANYSRC);
			}
		}

		/// <summary>
		/// Calls SplitAt2 at the frame's time on every track object.
		/// </summary>
		public void splitAt(long SplitFrame)
		{
			ArrayList VTracks = this.getAllTracks();

			System.Collections.IEnumerator trackenum = VTracks.GetEnumerator();

			while(trackenum.MoveNext())
			{
				IAMTimelineObj nodeTrack = (IAMTimelineObj) trackenum.Current;
				((IAMTimelineSplittable) (object) nodeTrack).SplitAt2(this.FrameToTime(SplitFrame));
			}
		}

		/// <summary>
		/// Splits each track of every group that maps to the kind.
		/// </summary>
		public void splitAt(KindOfMedia eKindOfMedia, long SplitFrame)
		{
			ArrayList VTracks = this.getTracks(eKindOfMedia);

			System.Collections.IEnumerator trackenum = VTracks.GetEnumerator();

			while(trackenum.MoveNext())
			{
				IAMTimelineObj nodeTrack = (IAMTimelineObj) trackenum.Current;
				((IAMTimelineSplittable) (object) nodeTrack).SplitAt2(this.FrameToTime(SplitFrame));
			}
		}

		/// <summary>
		/// Splits one track; requires an existing track.
		/// </summary>
		public void splitAt(KindOfMedia eKindOfMedia, int index, long SplitFrame)
		{
			IAMTimelineObj Track = this.getTrack(eKindOfMedia, index);
			((IAMTimelineSplittable) (object) Track).SplitAt2(this.FrameToTime(SplitFrame));
		}

		/// <summary>
		/// Splits the clip's source at the frame, then reads both pieces back with getMediaObject,
		/// at the clip's start and at the split frame. For a clip at 50 split at 80, the pieces
		/// start at 50 and 80. Either entry is null if no source is found there.
		/// </summary>
		public MediaObject[] splitAt(MediaObject oMediaObject, long SplitFrame)
		{
			IAMTimelineObj Source = this.getSource(oMediaObject);
			((IAMTimelineSplittable) (object) Source).SplitAt2(this.FrameToTime(SplitFrame));

			MediaObject[] objarr = new MediaObject[2];
			objarr[0] = this.getMediaObject(oMediaObject.eKindOfMedia, oMediaObject.index, oMediaObject.startFrame);
			objarr[1] = this.getMediaObject(oMediaObject.eKindOfMedia, oMediaObject.index, SplitFrame);

			return objarr;
		}

		/// <summary>
		/// Writes the timeline in the XML form that the file constructor reads back.
		/// </summary>
		public void saveTimeLine(string filename)
		{
			Xml2DexClass xmldex = new Xml2DexClass();	
			xmldex.WriteXMLFile(this.oAMTimelineClass, filename);
		}

		/// <summary>
		/// Duration in seconds converted to frames with rounding: 12.0 s gives 300.
		/// </summary>
		public long getTimeLineDuration()
		{
			double duration = 0.0;
			this.oAMTimelineClass.GetDuration2(ref duration );

			return this.TimeToFrame(duration);
		}

		/// <summary>
		/// Joins timelines in array order and returns their durations in seconds, one per input in
		/// the same order. An empty array gives null and an empty list; a single timeline comes
		/// back as the same instance. Otherwise groups and tracks are matched by position, the
		/// group count is taken from the last timeline, and each array entry is set to null once it
		/// has been copied.
		/// </summary>
		public static TimeLine concatenateTimeLines(TimeLine[] aTimeLines, out ArrayList aSceneDurations)
		{
			aSceneDurations = new ArrayList();

			if(aTimeLines.Length == 0) 
				return null;

			double duration = 0;
			if(aTimeLines.Length == 1)
			{
				aTimeLines[0].oAMTimelineClass.GetDuration2(ref duration);
				aSceneDurations.Add(duration);
				return aTimeLines[0];
			}

			// The last timeline is copied through temp.xml to seed the result. Earlier timelines
			// are then put in front of it one at a time, walking backwards.
			AMTimelineClass outputTimeline = new AMTimelineClass();
			Xml2DexClass xmldex = new Xml2DexClass();		

			xmldex.WriteXMLFile(aTimeLines[aTimeLines.Length - 1].oAMTimelineClass, "temp.xml");
			xmldex.ReadXMLFile(outputTimeline, "temp.xml");
			int tracklength = 0;
			aTimeLines[aTimeLines.Length - 1].oAMTimelineClass.GetGroupCount(ref tracklength);
			aTimeLines[aTimeLines.Length - 1].oAMTimelineClass.GetDuration2(ref duration);
			aSceneDurations.Add(duration);
			aTimeLines[aTimeLines.Length - 1] = null;

			for(int j=aTimeLines.Length-2; j >= 0; j--)
			{
				AMTimelineClass nextTimeline = new AMTimelineClass();
				xmldex.WriteXMLFile(aTimeLines[j].oAMTimelineClass, "temp.xml");
				aTimeLines[j] = null;
				xmldex.ReadXMLFile(nextTimeline, "temp.xml");
				long nextTrackLength = 0;
				
				// GetDuration gives the length in the units that InsertSpace below takes;
				// GetDuration2 gives seconds for the list.
				nextTimeline.GetDuration(ref nextTrackLength);
				nextTimeline.GetDuration2(ref duration);
				aSceneDurations.Insert(0, duration); // place duration in the right order
				for(int i=0; i < tracklength; i++)
				{
					IAMTimelineObj trackgroup;
					outputTimeline.GetGroup(out trackgroup, i);

					IAMTimelineObj trackgroup2;	
					nextTimeline.GetGroup(out trackgroup2, i);

					int tracks = 0;
					((IAMTimelineComp)trackgroup).VTrackGetCount(ref tracks);
					// Each output track gets a gap at time 0 as long as the earlier timeline, and
					// that timeline's sources move into it with their own times. With durations 10
					// s, 20 s and 5 s, the result ends with the first at 0–10 s, the second at
					// 10–30 s and the last at 30–35 s.
					for(int k = 0; k < tracks; k++)
					{
						IAMTimelineObj track;
						((IAMTimelineComp)trackgroup).GetVTrack(out track, k);

						IAMTimelineObj track2;
						((IAMTimelineComp)trackgroup2).GetVTrack(out track2, k);
			
						((IAMTimelineTrack)track).InsertSpace(0,nextTrackLength);

						IAMTimelineObj firstsource = null;
						int sources = 0;
						((IAMTimelineTrack)track2).GetSourcesCount(ref sources);
						// Each pass takes the current first source of the source track. Removing
						// it makes the next one first, so starting from null reaches all sources
						// in turn.
						for(int l = 0; l < sources; l++)
						{
							((IAMTimelineTrack)track2).GetNextSrcEx(null, out firstsource);
							firstsource.Remove();
							((IAMTimelineTrack)track).SrcAdd(firstsource);
						}
					}
				}
			}
			System.GC.Collect();
			return new TimeLine(outputTimeline);
		}

		/// <summary>
		/// Builds a filter graph for the whole timeline: bind it, connect the front end, render the
		/// output pins, then keep the graph, replacing any earlier one.
		/// </summary>
		public void render()
		{
			RenderEngineClass renderEngine = new RenderEngineClass();
			renderEngine.SetTimelineObject(oAMTimelineClass);

			renderEngine.ConnectFrontEnd();

			renderEngine.RenderOutputPins();

			IGraphBuilder graph;
			renderEngine.GetFilterGraph(out graph);

			oIGraphBuilder = graph;
		}

		/// <summary>
		/// Frames to seconds at fps: frames 50 to 250 become 2.0 to 10.0 s.
		/// </summary>
		public void render(long startFrame, long stopFrame)
		{
			this.render(startFrame / (double)TimeLine.fps, stopFrame / (double)TimeLine.fps);
		}

		public void render(double startTime, double stopTime)
		{
			RenderEngineClass renderEngine = new RenderEngineClass();
			renderEngine.SetTimelineObject(oAMTimelineClass);
			renderEngine.ConnectFrontEnd();
			renderEngine.SetRenderRange2(startTime, stopTime);
			renderEngine.RenderOutputPins();

			IGraphBuilder graph;
			renderEngine.GetFilterGraph(out graph);

			oIGraphBuilder = graph;
		}

		public void render(int minImage, int maxImage, int minaudio, int maxaudio, long startFrame, long stopFrame)
		{
			this.render(minImage, maxImage, minaudio, maxaudio, startFrame / (double)TimeLine.fps, stopFrame / (double)TimeLine.fps);
		}

		/// <summary>
		/// Renders only chosen tracks. A copy made through temp.xml is pruned, so the stored
		/// timeline keeps all its tracks. In each group, tracks from min to max stay and the rest
		/// are emptied: with three audio tracks and min and max both 1, track 2 and then track 0
		/// are emptied, leaving track 1.
		/// </summary>
		public void render(int minImage, int maxImage, int minaudio, int maxaudio, double startTime, double stopTime)
		{
			AMTimelineClass timeline = new AMTimelineClass();
			Xml2DexClass xmldex2 = new Xml2DexClass();	

			xmldex2.WriteXMLFile(oAMTimelineClass, "temp.xml");
			xmldex2.ReadXMLFile(timeline, "temp.xml");

			int Tracklength = 0;
			timeline.GetGroupCount(ref Tracklength);

			for(int i=0; i < Tracklength; i++)
			{
				IAMTimelineObj trackgroup;
				timeline.GetGroup(out trackgroup, i);
				string text = (string) ((IAMTimelineGroup)trackgroup).GetGroupName();

				// Only the exact name "Audio" takes the audio limits, matching StringToEnum; every
				// other group uses the image limits.
				if(text.Equals("Audio"))
				{
					int cTracks = 0;
					((IAMTimelineComp)trackgroup).VTrackGetCount(ref cTracks);
					// Tracks above the maximum index are emptied, from the last one down, so that a
					// track that RemoveAll takes out of the group moves none still to be reached.
					for(int j=cTracks-1; j > maxaudio; j--)
					{
						IAMTimelineObj track;
						((IAMTimelineComp)trackgroup).GetVTrack(out track, j);
						track.RemoveAll();
					}

					((IAMTimelineComp)trackgroup).VTrackGetCount(ref cTracks);
					// Tracks below the minimum index are emptied, also from the last one down.
					for(int j=Math.Min(minaudio, cTracks)-1; j >= 0; j--)
					{
						IAMTimelineObj track;
						((IAMTimelineComp)trackgroup).GetVTrack(out track, j);
						track.RemoveAll();
					}
				}
				else
				{
					int cTracks = 0;
					((IAMTimelineComp)trackgroup).VTrackGetCount(ref cTracks);
					// Same upper pruning as for audio, using the image limit.
					for(int j=cTracks-1; j > maxImage; j--)
					{
						IAMTimelineObj track;
						((IAMTimelineComp)trackgroup).GetVTrack(out track, j);
						track.RemoveAll();
					}

					((IAMTimelineComp)trackgroup).VTrackGetCount(ref cTracks);
					// The count is read again first, since emptying may drop tracks. Math.Min then
					// bounds the start, so a minImage above the count empties every remaining
					// track.
					for(int j=Math.Min(minImage, cTracks)-1; j >= 0; j--)
					{
						IAMTimelineObj track;
						((IAMTimelineComp)trackgroup).GetVTrack(out track, j);
						track.RemoveAll();
					}
				}
			}

			RenderEngineClass renderEngine = new RenderEngineClass();
			renderEngine.SetTimelineObject(timeline);
			renderEngine.ConnectFrontEnd();

			renderEngine.SetRenderRange2(startTime, stopTime);
			renderEngine.RenderOutputPins();

			IGraphBuilder graph;
			renderEngine.GetFilterGraph(out graph);

			// The graph is built from the pruned copy, not from the stored timeline.
			oIGraphBuilder = graph;
		}
	}
}
