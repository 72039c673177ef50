using System;
using Zentafen.Common;
using Zentafen.Translations;

namespace Zentafen.ProjectConversion.Tables;

/// <summary>
/// Type of summations. Note that numerical values should not change!
/// </summary>
public enum SummationType
{
	/// <summary>
	/// The explicit numbers must stay the same, as the comment on the type requires.
	/// </summary>
	ClassSubclass = 0,
	InfoGroup = 1,
	NearestGeoObject = 2,
	PerCoordinate = 3,
}
