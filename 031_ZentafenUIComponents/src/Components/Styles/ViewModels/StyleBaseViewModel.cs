/*
 * Base for style view models: it carries a modified flag and requires each subclass to turn its
 * current state into a Style through ReadStyle. It also offers two static helpers that draw a line
 * or a path geometry under a guideline set, so WPF snaps the edges to device pixels instead of
 * blurring them.
 */
using System.Windows.Media;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.Project.Scene.Style;

namespace Zentafen.UIComponents.Components.Styles.ViewModels
{
    /// <summary>
    /// The style base view model class.
    /// </summary>
    public abstract class StyleBaseViewModel : BaseViewModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="StyleBaseViewModel"/> is modified.
        /// </summary>
        public bool IsModified { get; internal set; }

        public abstract Style ReadStyle();

        #region private methods

        internal static void DrawingGuidedLine(DrawingContext dc, Pen pen, System.Windows.Point pt1, System.Windows.Point pt2)
        {
            System.Windows.Media.GuidelineSet gs;
            // Guidelines are offset by half the pen thickness, e.g. a 2 unit pen from (2, 11)
            // gives X guidelines at 3 and Y guidelines at 12.
            double offset = pen.Thickness / 2;
            gs = new System.Windows.Media.GuidelineSet();
            gs.GuidelinesX.Add(pt1.X + offset);
            gs.GuidelinesX.Add(pt2.X + offset);
            gs.GuidelinesY.Add(pt1.Y + offset);
            gs.GuidelinesY.Add(pt2.Y + offset);

            // Pushing and popping around the draw limits the guidelines to this one line.
            dc.PushGuidelineSet(gs);
            dc.DrawLine(pen, pt1, pt2);
            dc.Pop();
        }

        internal static void DrawGuidedPathGeometry(DrawingContext dc, Brush brush, Pen pen, PathGeometry pg)
        {
            GuidelineSet gs;
            gs = new GuidelineSet();
            foreach(System.Windows.Media.PathFigure pf in pg.Figures)
            {
                foreach(System.Windows.Media.PathSegment ps in pf.Segments)
                {
                    // Only LineSegment end points add guidelines, each shifted by a fixed 0.5
                    // whatever the pen thickness. Figure start points and other segment types add
                    // none.
                    if(ps is System.Windows.Media.LineSegment)
                    {
                        var line = ps as System.Windows.Media.LineSegment;
                        gs.GuidelinesX.Add(line.Point.X + 0.5);
                        gs.GuidelinesY.Add(line.Point.Y + 0.5);
                    }
                }
            }
            dc.PushGuidelineSet(gs);
            dc.DrawGeometry(brush, pen, pg);
            dc.Pop();
        }

        #endregion private methods

    }
}
