/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
using AxMapWinGIS;
using MapWinGIS;
using Microsoft.Win32;
using Zentafen.Map.Utils;

namespace Zentafen.Map.Map
{
    public class ToolBase_off
    {
        public ToolBase_off()
        {
        }
    }
}
