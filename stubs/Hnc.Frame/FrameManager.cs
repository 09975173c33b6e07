/*
 * Stand-in for Hnc.Frame.FrameManager of the frame library: creates the program's frames, knows
 * the current (last activated) one, and tells when the last one has closed.
 */
using System;
using System.Collections.Generic;

namespace Hnc.Frame
{
    public class FrameManager
    {
        private readonly List<FrameWindow> frames = new List<FrameWindow>();

        internal FrameManager(FrameEngine engine)
        {
            Engine = engine;
        }

        public FrameEngine Engine { get; private set; }
        public FrameWindow CurrentFrame { get; private set; }

        public event EventHandler AllFrameClosed;

        /// <param name="closed">called once the frame has closed</param>
        public FrameWindow CreateFrame(FrameEventHandler closed, bool topmost, bool showInTaskbar, bool resizable)
        {
            var frame = new FrameWindow(this, closed, topmost, showInTaskbar, resizable);
            frames.Add(frame);
            CurrentFrame = frame;
            return frame;
        }

        internal void Activated(FrameWindow frame)
        {
            CurrentFrame = frame;
        }

        internal void Closed(FrameWindow frame)
        {
            frames.Remove(frame);
            if (CurrentFrame == frame)
                CurrentFrame = frames.Count > 0 ? frames[frames.Count - 1] : null;
            if (frames.Count == 0 && AllFrameClosed != null)
                AllFrameClosed(this, EventArgs.Empty);
        }
    }
}
