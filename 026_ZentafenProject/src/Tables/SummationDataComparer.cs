using System;
using System.Collections.Generic;

namespace Zentafen.Project.Tables;

/// <summary>
/// Summations that share one definition: equal when SummationData.Compare finds no difference.
/// </summary>
public class SummationDataComparer : IEqualityComparer<SummationData>
{
    public bool Equals(SummationData sd1, SummationData sd2) => sd1 == null ? sd2 == null : sd1.Compare(sd1, sd2) == 0;

    public int GetHashCode(SummationData sd) => HashCode.Combine(sd.ClassId, sd.SubClassId);
}
