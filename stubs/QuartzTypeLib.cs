// Stand-in for the DirectShow filter graph (QuartzTypeLib), written for this project: a plain
// renderer that draws and sounds nothing. Its clock runs while it is running, from 0 to the length
// of the file or rendered timeline, and at the end it queues EC_COMPLETE.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace QuartzTypeLib
{
	public interface IBasicAudio
	{
		int Volume { get; set; }
	}

	public interface IVideoWindow
	{
		int Owner { get; set; }
		int WindowStyle { get; set; }
		int Visible { get; set; }
		void SetWindowPosition(int left, int top, int width, int height);
	}

	public interface IMediaEvent
	{
		void GetEvent(out int lEventCode, out int lParam1, out int lParam2, int msTimeout);
		void FreeEventParams(int lEventCode, int lParam1, int lParam2);
	}

	public interface IMediaEventEx : IMediaEvent
	{
		void SetNotifyWindow(int hwnd, int lMsg, int lInstanceData);
	}

	public interface IMediaPosition
	{
		double CurrentPosition { get; set; }
		double Duration { get; }
	}

	public interface IMediaControl
	{
		void Run();
		void Pause();
		void Stop();
	}

	public class FilgraphManagerClass : DexterLib.IGraphBuilder, IBasicAudio, IVideoWindow, IMediaEventEx, IMediaPosition, IMediaControl
	{
		public const int EC_COMPLETE = 1;

		internal double duration;
		double position;
		bool completed;
		Stopwatch clock = new Stopwatch();
		Queue<int> events = new Queue<int>();

		public void RenderFile(string filename)
		{
			DexterLib.MediaDetClass det = new DexterLib.MediaDetClass();
			det.Filename = filename;
			duration = det.StreamLength;
		}

		public int Volume { get; set; }
		public int Owner { get; set; }
		public int WindowStyle { get; set; }
		public int Visible { get; set; }
		public void SetWindowPosition(int left, int top, int width, int height) { }

		public void SetNotifyWindow(int hwnd, int lMsg, int lInstanceData) { }

		/// <summary>
		/// Hands out the next event; throws when there is none, as the real graph does after its
		/// timeout.
		/// </summary>
		public void GetEvent(out int lEventCode, out int lParam1, out int lParam2, int msTimeout)
		{
			_ = CurrentPosition;
			if (events.Count == 0)
				throw new InvalidOperationException("E_ABORT: no event");
			lEventCode = events.Dequeue();
			lParam1 = lParam2 = 0;
		}
		public void FreeEventParams(int lEventCode, int lParam1, int lParam2) { }

		public double Duration { get { return duration; } }

		/// <summary>
		/// The clock's position, held at the end, where EC_COMPLETE is queued once.
		/// </summary>
		public double CurrentPosition
		{
			get
			{
				double now = Math.Min(duration, position + clock.Elapsed.TotalSeconds);
				if (now >= duration && clock.IsRunning && !completed)
				{
					completed = true;
					events.Enqueue(EC_COMPLETE);
				}
				return now;
			}
			set
			{
				position = Math.Max(0, Math.Min(duration, value));
				completed = false;
				if (clock.IsRunning)
					clock.Restart();
				else
					clock.Reset();
			}
		}

		public void Run() { clock.Start(); }
		public void Pause() { Hold(); }
		public void Stop() { Hold(); }

		void Hold()
		{
			position = Math.Min(duration, position + clock.Elapsed.TotalSeconds);
			clock.Reset();
		}
	}
}
