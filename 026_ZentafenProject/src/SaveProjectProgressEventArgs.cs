/*
 * Carries a save progress value, fixed at construction, for event handlers to read.
 */
using System;

namespace Zentafen.Project
{
    public class SaveProjectProgressEventArgs : EventArgs
    {
        public SaveProjectProgressEventArgs(float progress)
        {
            Progress = progress;
        }
        public float Progress { get; }
    }
}
