using System;
using System.Runtime.Serialization;

namespace Zentafen.Map.Entities;

/// <summary>
/// A point in double precision (map or paper units); stored in project files.
/// </summary>
[Serializable]
[DataContract(Name = nameof(PointD), Namespace = "http://www.heritage-agency.example/Zentafen")]
public class PointD
{
    public PointD()
    {
    }

    public PointD(double x, double y)
    {
        X = x;
        Y = y;
    }

    [DataMember(Name = nameof(X))]
    public double X { get; set; }

    [DataMember(Name = nameof(Y))]
    public double Y { get; set; }

    public PointD Clone() => new PointD(X, Y);
}
