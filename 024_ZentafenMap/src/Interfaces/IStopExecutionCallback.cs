/*
 * Single bool query, Stop, for a caller to check whether execution should stop.
 */
namespace Zentafen.Map.Interfaces;

public interface IStopExecutionCallback
{
    bool Stop();
}
