/*
 * Declares what a view model exposes to be turned: a read-only angle and location, a settable
 * rotation centre and rotating flag, stepwise and free rotation calls, and a thumbs centre.
 */
using System.Windows;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels.Interfaces
{
    public interface IRotatable
    {
        double Angle { get; }
        Point RotationCenter { get; set; }
        BindablePoint Location { get; }
        bool IsRotating { get; set; }

        void InitializeRotation();
        void Rotate(double rotationAngle);
        void EndRotation();
        void RotateClockwise();
        void RotateCounterclockwise();
        Point GetThumbsCenter();
    }
}
