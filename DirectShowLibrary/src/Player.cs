/*
 * Plays media through a DirectShow filter graph, built either at once from a single file or, for a
 * timeline, anew by play() each time it starts from the stopped state. The graph is reached
 * through the COM interface fields, which playback, seeking and scene stepping all use. Volume,
 * mute state and the video rectangle are held in fields and applied again to each new graph. The
 * graph posts WM_GRAPHNOTIFY to the notify window, after which proveToBeStopped() drains its
 * events and rewinds on completion. clearAll() detaches and drops the current graph before a new
 * one is built.
 */
using System;
using System.Collections.Generic;
using QuartzTypeLib;
using System.Drawing;
using System.Collections;
using DexterLib;

namespace DirectShowLibrary
{
    public class Player : IPlayer
    {

        #region Constant


        private const int WS_CHILD = 0x40000000;
        private const int WS_CLIPCHILDREN = 0x02000000;
        private const int WM_APP = 0x8000;
        /// <summary>
        /// Sent by the graph to the notify window when events are queued; WM_APP + 1 is 0x8001,
        /// inside the range Windows leaves to applications.
        /// </summary>
        private const int WM_GRAPHNOTIFY = WM_APP + 1;
        #endregion

        #region COMInterface

        private QuartzTypeLib.IBasicAudio m_objBasicAudio = null;
        private QuartzTypeLib.IVideoWindow m_objVideoWindow = null;
        private QuartzTypeLib.IMediaEvent m_objMediaEvent = null;
        private QuartzTypeLib.IMediaEventEx m_objMediaEventEx = null;
        private QuartzTypeLib.IMediaPosition m_objMediaPosition = null;
        private QuartzTypeLib.IMediaControl m_objMediaControl = null;
        private TimeLine oTimeLine;
        private IGraphBuilder oGraphBuilder;
        #endregion Global Variables

        #region get/set ePlayState
        /// <summary>
        /// Event code the graph queues once all streams have reached their end.
        /// </summary>
        private const int EC_COMPLETE = 0x00000001;
        private PlayState ePlayState;
        public PlayState PLAYSTATE
        {
            get
            {
                return ePlayState;
            }
        }
        #endregion


        /// <summary>
        /// Last level applied, in hundredths of a decibel from -10000 (silent) to 0 (full). The
        /// file constructor reads it from the graph, while a timeline player starts at 0. Muting
        /// does not change it, so unmuting restores it.
        /// </summary>
        private int volume;
        private bool muted;
        public bool IsMuted
        {
            get
            {
                return muted;
            }
        }
        /// <summary>
        /// Frames per second, used to convert between frame numbers and seconds; zero makes the
        /// frame-based methods return early.
        /// </summary>
        private uint fps;

        private IntPtr oPlayingUserControlHandle = IntPtr.Zero;
        private Rectangle oPlayingUserControlClientRectangle = new Rectangle();
        private IntPtr oNotifyWindows = IntPtr.Zero;




        /// <summary>
        /// True for a player built from a file, false for a timeline player whose graph play()
        /// builds.
        /// </summary>
        private bool player = true;

       

        /// <summary>
        /// Scene lengths in seconds, stored as boxed doubles; backward() and forward() cast each
        /// entry to Double, so any other type throws there. Both need at least two entries to step
        /// by scene.
        /// </summary>
        public ArrayList aSceneryObject = new ArrayList();






        public Player(IntPtr oPlayingUserControlHandle,
            Rectangle oPlayingUserControlClientRectangle,
            IntPtr oNotifyWindows,
            string filename)
        {
            player = true;
            // The graph manager renders the file here, so the graph exists from construction on
            // and play() never rebuilds it.
            FilgraphManagerClass t = new FilgraphManagerClass();
            t.RenderFile(filename);
            m_objBasicAudio = (IBasicAudio)t;
            if (m_objBasicAudio != null)
            {
                volume = m_objBasicAudio.Volume;
            }
            try
            {
                // Without a video stream these calls throw and the player keeps no video window;
                // audio still plays.
                m_objVideoWindow = (IVideoWindow)t;
                m_objVideoWindow.Owner = (int)oPlayingUserControlHandle;
                m_objVideoWindow.WindowStyle = WS_CHILD | WS_CLIPCHILDREN;
                m_objVideoWindow.SetWindowPosition(oPlayingUserControlClientRectangle.Left,
                    oPlayingUserControlClientRectangle.Top,
                    oPlayingUserControlClientRectangle.Width, oPlayingUserControlClientRectangle.Height);

            }
            catch (Exception e)
            {
                m_objVideoWindow = null;
            }
            m_objMediaEvent = (IMediaEvent)t;
            m_objMediaEventEx = (IMediaEventEx)t;
            // Graph events will be announced by WM_GRAPHNOTIFY posted to oNotifyWindows, with 0 as
            // the message's lParam.
            m_objMediaEventEx.SetNotifyWindow((int)oNotifyWindows, WM_GRAPHNOTIFY, 0);
            m_objMediaPosition = (IMediaPosition)t;
            m_objMediaControl = (IMediaControl)t;
            fps = TimeLine.fps;
            ePlayState = PlayState.Stopped;
        }


        /// <summary>
        /// Stores what play() needs to build the graph later; no COM interface is set until then.
        /// </summary>
        public Player(IntPtr oPlayingUserControlHandle,
            Rectangle oPlayingUserControlClientRectangle,
            IntPtr oNotifyWindows,
           TimeLine oTimeLine)
        {
            player = false;
            this.oPlayingUserControlClientRectangle = oPlayingUserControlClientRectangle;
            this.oPlayingUserControlHandle = oPlayingUserControlHandle;
            this.oNotifyWindows = oNotifyWindows;
            this.oTimeLine = oTimeLine;
            // The frame rate is read from the static TimeLine.fps when the player is built, so
            // later changes to it are not seen.
            fps = TimeLine.fps;
            ePlayState = PlayState.Stopped;
        }

        public void play()
        {
          
            // Only a stopped timeline player rebuilds the graph. So play() after pause() resumes
            // the same graph, while play() after stop() renders the timeline again from its
            // beginning.
            if (!player && ePlayState == PlayState.Stopped)
            {
                clearAll();
                oTimeLine.render();
                oGraphBuilder = oTimeLine.GraphBuilderObject;
                m_objBasicAudio = oGraphBuilder as IBasicAudio;
                if (m_objBasicAudio != null)
                {
                    // The new graph gets the stored volume, or silence while muted.
                    m_objBasicAudio.Volume = muted ? -10000 : volume;
                }
                // A graph with no video renderer fails these calls. The player then runs without a
                // video window, and setRectangle only keeps the rectangle.
                try
                {
                    m_objVideoWindow = oGraphBuilder as IVideoWindow;
                    m_objVideoWindow.Owner = (int)oPlayingUserControlHandle;
                    m_objVideoWindow.WindowStyle = WS_CHILD | WS_CLIPCHILDREN;
                    m_objVideoWindow.SetWindowPosition(oPlayingUserControlClientRectangle.Left,
                        oPlayingUserControlClientRectangle.Top,
                        oPlayingUserControlClientRectangle.Width, oPlayingUserControlClientRectangle.Height);

                }
                catch (Exception e)
                {
                    m_objVideoWindow = null;
                }
                m_objMediaEvent = oGraphBuilder as IMediaEvent;
                m_objMediaEventEx = oGraphBuilder as IMediaEventEx;
                m_objMediaEventEx.SetNotifyWindow((int)oNotifyWindows, WM_GRAPHNOTIFY, 0);
                m_objMediaPosition = oGraphBuilder as IMediaPosition;
                m_objMediaControl = oGraphBuilder as IMediaControl;

            }
            
            if (ePlayState != PlayState.Playing)
            {
                m_objMediaControl.Run();
                ePlayState = PlayState.Playing;
            }
        }

        public void stop()
        {
            // The state is set before the null check so it reads Stopped even when no graph exists
            // yet.
            ePlayState = PlayState.Stopped;


            if (m_objMediaControl == null) return;

            m_objMediaControl.Stop();
            // Rewinding here makes the next play() of a file player start from the beginning.
            m_objMediaPosition.CurrentPosition = 0;

        }

        public void pause()
        {

            // Pausing is allowed only from Playing; a stopped or already paused player is left as
            // it is.
            if (ePlayState == PlayState.Playing)
            {

                m_objMediaControl.Pause();
                ePlayState = PlayState.Paused;

            }

        }

        public void setVolume(int volume)
        {

            // While muted the request is dropped entirely, so the stored level stays what it was
            // before muting.
            if (muted == true || m_objBasicAudio == null) return;

            // Clamped to the renderer's range: 500 becomes 0 and -12000 becomes -10000.
            if (volume <= -10000)
            {
                volume = -10000;
            }
            if (volume > 0)
            {
                volume = 0;
            }
            m_objBasicAudio.Volume = volume;
            this.volume = volume;

        }

        public int getVolume()
        {
            return volume;
        }

        public void setMute(bool muted)
        {

            // The flag is kept even without an audio interface so that play() can apply it to the
            // next graph.
            this.muted = muted;
            if (m_objBasicAudio != null)
            {
                if (muted)
                {

                    m_objBasicAudio.Volume = -10000;
                }
                else
                {
                    m_objBasicAudio.Volume = volume;
                }
            }
        }

        public void backward()
        {

           

            if (m_objMediaPosition != null)
           {

                // Walks the scene list, in frames, to the scene holding the current frame. Within
                // that scene's first fps / 3 frames (integer division, 8 at 25 fps), it jumps to
                // the start of the previous scene, otherwise to the start of the current one. With
                // scenes of 2, 3 and 4 s at 25 fps, frame 80 lies in scene 50..125 and 80 > 58, so
                // it seeks to 2.0 s; frame 55 is within 58, so it seeks to (50 - 50) / 25 = 0 s.
                if (fps > 0 && aSceneryObject.Count > 1)
               {


                    long actualFrame = getActualFrame();
                    IEnumerator enumerator = aSceneryObject.GetEnumerator();
                   long position = 0;
                   long newFrame = 0;
                   long prevDuration = 0;
                   long duration = 0;
                   while (enumerator.MoveNext() && actualFrame > position)
                   {
                        // After the loop, position is the end of the scene holding the frame,
                        // position - duration its start, and newFrame - prevDuration the start of
                        // the scene before it.
                        prevDuration = duration;
                        newFrame += prevDuration;
                        duration = (long)((Double)enumerator.Current * fps);
                        position += duration;
                   }

                    // At frame 0 the loop ends at once with all sums zero, so this branch seeks to
                    // 0.
                    if (actualFrame <= (position - duration + ((long)fps / 3)))
                    {
                        double newPosition = (newFrame - prevDuration) / (double)fps;
                        m_objMediaPosition.CurrentPosition = newPosition;
                    }
                    else
                    {
                        double newPosition = (position - duration) / (double)fps;
                        m_objMediaPosition.CurrentPosition = newPosition;
                    }

                }
                else
                {
                    // With no graph position, one scene or no frame rate, backward returns to the
                    // start.
                    m_objMediaPosition.CurrentPosition = 0;
                }
            }
        }

        public void forward()
        {


            // Walks the scene list, in seconds, to the end of the scene holding the current
            // position and seeks one frame past it. With scenes of 2 and 3 s at 25 fps, 2.5 s
            // gives position 5 and a seek to 5.04 s; exactly at 2.0 s the walk stops at 2, giving
            // 2.04 s.
            if (fps > 0 && aSceneryObject.Count > 1)
            {
                if (m_objMediaPosition != null)
               {

                   double actualPosition = m_objMediaPosition.CurrentPosition;
                   IEnumerator enumerator = aSceneryObject.GetEnumerator();
                   double position = 0;
                   while (enumerator.MoveNext() && actualPosition > position)
                   {
                       double duration = (Double)enumerator.Current;
                       position += duration;
                   }
                   double newPosition = position + (1 / (double)fps);
                   // No seek is made when the target is at or past the end of the media.
                   if (m_objMediaPosition.Duration > newPosition)
                   {
                       m_objMediaPosition.CurrentPosition = newPosition;
                   }
                }

            }
        
        }

        public long getActualFrame()
        {
            // -1 signals no graph or no frame rate; backward() never sees it because it checks
            // both first.
            if (m_objMediaPosition == null || fps == 0)
            {
                return -1;
            }
            double pos = m_objMediaPosition.CurrentPosition;
            // Floor gives the frame now being shown: 1.99 s at 25 fps is frame 49. The product is
            // rounded first so that 1.16 s is frame 29, not 28.999...
            long actual = (long)Math.Floor(Math.Round(pos * fps, 6));
            return actual;
        }

        public double getCurrentPosition()
        {

            if (m_objMediaPosition == null)
            {
                return 0;
            }
            return m_objMediaPosition.CurrentPosition;

        }

        public void seek(long frame)
        {
            if (m_objMediaPosition == null || fps == 0) return;
            // Frame 50 at 25 fps is 2.0 s; a time at or beyond the media duration is ignored.
            double time = (double)frame / (double)fps;
            if (time < m_objMediaPosition.Duration)
            {
                m_objMediaPosition.CurrentPosition = time;
            }
        }

        public void seek(double position)
        {
            if (m_objMediaPosition == null) return;
            if (position < m_objMediaPosition.Duration)
            {
                m_objMediaPosition.CurrentPosition = position;
            }
        }

        public void setRectangle (Rectangle oRectangle)
        {
            // Kept for the video window of a graph that play() builds later.
            this.oPlayingUserControlClientRectangle = oRectangle;

            if (m_objVideoWindow != null)
            {
                m_objVideoWindow.SetWindowPosition(oRectangle.Left, oRectangle.Top, oRectangle.Width, oRectangle.Height);
            }

        }

        /// <summary>
        /// Drains every queued graph event without waiting: with timeout 0, GetEvent throws once
        /// the queue is empty, and that exception ends the loop. On EC_COMPLETE the graph is
        /// stopped and rewound. Returns true when completion was seen; with no graph the null
        /// reference is caught too, and false comes back.
        /// </summary>
        public bool proveToBeStopped()
        {
            bool stopped = false;
            try
            {

                while (true)
                {
                    int lEvCode, lParam1, lParam2;
                    m_objMediaEventEx.GetEvent(out lEvCode, out lParam1, out lParam2, 0);
                    // Each event's parameters are freed right after reading, even for events that
                    // are otherwise ignored.
                    m_objMediaEventEx.FreeEventParams(lEvCode, lParam1, lParam2);
                    if (lEvCode == EC_COMPLETE)
                    {
                        m_objMediaControl.Stop();
                        m_objMediaPosition.CurrentPosition = 0;
                        ePlayState = PlayState.Stopped;
                        stopped = true;
                    }
                }

            }
            catch (Exception)
            {

            }

            return stopped;


        }


        /// <summary>
        /// Stops the current graph, stops it posting WM_GRAPHNOTIFY, and hides and unparents its
        /// video window before dropping every interface. The old graph then no longer draws into or
        /// notifies the host windows. play() calls this before building each timeline graph.
        /// </summary>
        public void clearAll()
        {

            if (m_objMediaControl != null)
            {
                m_objMediaControl.Stop();
            }
            if (m_objMediaEventEx != null)
            {
                m_objMediaEventEx.SetNotifyWindow(0, 0, 0);
               
            }
            if (m_objVideoWindow != null)
            {
                // Visible and Owner take 0 for hidden and for no owner window.
                m_objVideoWindow.Visible = 0;
                m_objVideoWindow.Owner = 0;
               
            }
  
            if (m_objMediaControl != null)
            {
                m_objMediaControl = null;
            }
     
            if (m_objMediaPosition != null)
            {
                m_objMediaPosition = null;
            }
            if (m_objMediaEventEx != null)
            {
                m_objMediaEventEx = null;
            }
            if (m_objMediaEvent != null)
            {
                m_objMediaEvent = null;
            }
            if (m_objVideoWindow != null)
            {
                m_objVideoWindow = null;
            }
            if (m_objBasicAudio != null)
            {
                m_objBasicAudio = null;
            }
            // nicht toll, aber nicht zu vermeiden fuer den Fall, dass das Video schon
            // im Arbeitsspeicher liegt und neu geladen werden soll....
            GC.Collect();

        }

    }

}
