/*
 * Declares three choices for computing a raster minimum and maximum.
 */
using Zentafen.SystemUtils;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs.Raster.ViewModels;

public enum MinMaxCalculation { Precise, PercentRange, StdDev }
