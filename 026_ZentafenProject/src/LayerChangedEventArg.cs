/*
 * Carries what changed about a map layer to event handlers: the kind of change, the resulting
 * visibility and, for moves, the target index, with each constructor fixing one kind of change.
 * GetName gives a readable name for whatever object is set as Sender.
 */
using System;

using Zentafen.Map.Interfaces;
using Zentafen.Project.Tables;


namespace Zentafen.Project
{
    public class LayerChangedEventArg : EventArgs
    {
        public LayerChangedEventArg(ChangeType changeType)  // Visibility variant unacceptable since no visible parameter
        {
            if (changeType == ChangeType.Visibility)
                throw new ArgumentException("Incorrect constructor ChangeType: Visibility also need parameter visible");
            ChangeType = changeType;
            // Visible is false only for a Deleted change; every other kind reports the layer as
            // visible.
            Visible = changeType != ChangeType.Deleted;
        }

        public LayerChangedEventArg(bool visible)   // Required for Visibility
        {
            ChangeType = ChangeType.Visibility;
            Visible = visible;
        }

        /// <summary>
        /// Visible keeps its default of false for a move.
        /// </summary>
        public LayerChangedEventArg(int toIndex)    // Required for Moving layer
        {
            ChangeType = ChangeType.Moved;
            ToIndex = toIndex;
        }

        public object Sender { get; set; }
        public ChangeType ChangeType { get; set; }
        public bool Visible { get; set; }
        public int ToIndex { get; set; }

        /// <summary>
        /// A GISLayer's name is tried before an ILayer's, then any other sender's ToString, and a
        /// fixed text when no sender is set.
        /// </summary>
        public string GetName()
        {
            if (Sender is GISLayer gisLayer)
                return gisLayer.Name;
            else
            if (Sender is ILayer iLayer)
                return iLayer.Name;
            return Sender?.ToString() ?? "Sender is null";
        }

        /// <summary>
        /// Each access builds a new instance with Sender unset; VisibilityChanged always reports
        /// visible as true.
        /// </summary>
        static public LayerChangedEventArg RendererChanged => new LayerChangedEventArg(ChangeType.Renderer);
        static public LayerChangedEventArg VisibilityChanged => new LayerChangedEventArg(true);
        static public LayerChangedEventArg ExpandedChanged => new LayerChangedEventArg(ChangeType.Expanded);
    }
}
