// Stand-in for the Unity host: the seams between the engine stand-in's core (objects, frames,
// the driver) and its UI, media and tween parts.
using System;

namespace Standin
{
    /// <summary>A component that adds to its object's line in the dump (what the screen shows).</summary>
    public interface IDumpable
    {
        string DumpInfo { get; }
    }

    /// <summary>A component that a tap on its object reaches (a Button). False when it refuses.</summary>
    public interface ITappable
    {
        bool Tap();
    }

    /// <summary>Frame phases that the engine core runs and other stand-in parts join.</summary>
    public static class Hooks
    {
        /// <summary>Called once a frame in the tween phase with the frame's delta time.</summary>
        public static Action<float> TweenUpdate;

        /// <summary>Called when the engine is reset (a new boot): drop all running state.</summary>
        public static Action Resetting;
    }
}
