/*
 * Describes one log record, and its System.ComponentModel attributes decide how a property grid or
 * bound table captions or hides each property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zentafen.Map.Enums;

namespace Zentafen.Map.Interfaces;

public interface ILogEntry
{
    [DisplayName("Message")]
    string DetailedMessage { get; }
    [Browsable(false)]
    bool Displayed { get; set; }
    [Browsable(false)]
    Exception Exception { get; }
    /// <summary>
    /// Image and Index share a one-space caption, so both columns show no visible header text.
    /// </summary>
    [DisplayName(" ")]
    Bitmap Image { get; set; }
    [DisplayName(" ")]
    int Index { get; set; }
    LogLevel Level { get; }
    [Browsable(false)]
    string Message { get; }
    [DisplayName("Time")]
    DateTime TimeStamp { get; }
    string ToLine();
    string GetCompleteDescription(bool innerExceptions);
}
