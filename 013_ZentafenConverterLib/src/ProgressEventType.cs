/*
 * Kinds of progress notification, from block start and finish to errors.
 */
using System;

namespace Zentafen.Converter.Lib
{
    public enum ProgressEventType
    {
        Done = 0,
        StartingBlock,
        BlockIsDone,
        Warning,
        Error,
        FatalError,
        Info
    };
}
