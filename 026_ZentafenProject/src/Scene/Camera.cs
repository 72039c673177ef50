/*
 * Holds a serializable camera setup: view type, position, target and rotation centre stored as
 * comma-separated x,y,z text, plus pitch, yaw, target distance and field of view. The default
 * constructor sets only type 0 and a 45 degree field of view, so the three point strings must be
 * set before any conversion method is called. Each conversion method splits its string on commas
 * and parses the first three parts with the invariant culture. The two static helpers convert
 * between distance and visible width for a given field of view and undo each other.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Media.Media3D;
using Zentafen.Common;
using Zentafen.Db.Common.Entities;

namespace Zentafen.Project.Scene
{
    /// <summary>
    /// These are auto-properties, so setting them raises no change notification even though the
    /// base class supports it.
    /// </summary>
    [Serializable]
    [DataContract(Name = nameof(Camera), Namespace = "http://www.heritage.example/Intrasis")]
    public class Camera : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Construct a default camera, you must set the required position
        /// in a later step.
        /// </summary>
        public Camera()
        {
            Type = 0;
            Fov = 45;
        }

        /// <summary>
        /// Create an actual Camera with position that might
        /// render the scene.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="pos"></param>
        /// <param name="target"></param>
        /// <param name="rotateAround"></param>
        /// <param name="pitch"></param>
        /// <param name="yaw"></param>
        /// <param name="targetDist"></param>
        /// <param name="fov"></param>
        public Camera(int type, string pos, string target, string rotateAround, double pitch, double yaw, double targetDist, int fov)
        {
            // Values are stored as given; the point strings are not checked here, so badly formed
            // text only fails later in a conversion method.
            Type = type;
            Pos = pos;
            Target = target;
            RotateAround = rotateAround;
            Pitch = pitch;
            Yaw = yaw;
            TargetDist = targetDist;
            Fov = fov;
        }

        [DataMember]
        public int Type { get; set; }

        /// <summary>
        /// Position.
        /// </summary>
        [DataMember]
        public string Pos { get; set; }

        /// <summary>
        /// Point the camera looks towards.
        /// </summary>
        [DataMember]
        public string Target { get; set; }

        /// <summary>
        /// Camera uses this position to rotate around this point.
        /// </summary>
        [DataMember]
        public string RotateAround { get; set; }

        [DataMember]
        public double Pitch { get; set; }

        [DataMember]
        public double Yaw { get; set; }

        [DataMember]
        public double TargetDist { get; set; }

        [DataMember]
        public int Fov { get; set; }

        public Camera Clone()
        {
            // Strings are immutable, so sharing them gives a copy that changes independently of
            // this camera.
            return new Camera(Type, Pos, Target, RotateAround, Pitch, Yaw, TargetDist, Fov);
        }

        /// <summary>
        /// Calculate the camera view width given the fov and distance.
        /// </summary>
        public static float CameraViewWidth(float fov, float distance)
        {
            // Width is 2 · sin(half) · distance / sin(90° − half), which is 2 · distance ·
            // tan(half); for fov 90 and distance 10, half is 45, tan(45°) is 1, and the width is
            // 20.
            var half = fov / 2;
            var fovRad = Math.PI * half / 180; // deg 2 rad
            var fovRadCoC = Math.PI * (90 - half) / 180; // deg 2 rad

            return (float)(Math.Sin(fovRad) * (distance / Math.Sin(fovRadCoC))) * 2; // distance to view width
        }

        /// <summary>
        /// Calculate the camera distance given the fov and view width.
        /// </summary>
        public static float CameraDistance(float fov, float viewWidth)
        {
            // Reverses CameraViewWidth: distance is (width / 2) · sin(90° − half) / sin(half),
            // which is (width / 2) / tan(half); for fov 90 and width 20 this gives 10, and a fov
            // of 0 with a positive width gives infinity.
            var half = fov / 2;
            var halvedWidth = viewWidth / 2;
            var fovRad = Math.PI * half / 180; // deg 2 rad
            var fovRadCoC = Math.PI * (90 - half) / 180; // deg 2 rad

            return (float)(halvedWidth * Math.Sin(fovRadCoC) / Math.Sin(fovRad)); // view width to distance
        }

        public Vector3F PosAsVector3F()
        {
            // Expects text such as 1.5,2,3: the invariant culture uses a point for decimals, so
            // the comma only separates components; fewer than three parts or an empty part throws,
            // extra parts are ignored, and a null Pos throws.
            var split = Pos.Split(',');
            var x = Convert.ToSingle(split[0], CultureInfo.InvariantCulture);
            var y = Convert.ToSingle(split[1], CultureInfo.InvariantCulture);
            var z = Convert.ToSingle(split[2], CultureInfo.InvariantCulture);
            return new Vector3F(x, y, z);
        }

        public Vector3D PosAsVector()
        {
            // Same parsing as PosAsVector3F, in double precision for the WPF 3D types.
            var split = Pos.Split(',');
            var x = Convert.ToDouble(split[0], CultureInfo.InvariantCulture);
            var y = Convert.ToDouble(split[1], CultureInfo.InvariantCulture);
            var z = Convert.ToDouble(split[2], CultureInfo.InvariantCulture);
            return new Vector3D(x, y, z);
        }

        public Vector3F TargetAsVector3F()
        {
            // Same parsing rules as PosAsVector3F, applied to Target.
            var split = Target.Split(',');
            var x = Convert.ToSingle(split[0], CultureInfo.InvariantCulture);
            var y = Convert.ToSingle(split[1], CultureInfo.InvariantCulture);
            var z = Convert.ToSingle(split[2], CultureInfo.InvariantCulture);
            return new Vector3F(x, y, z);
        }

        public Vector3D TargetAsVector()
        {
            // Same parsing rules as PosAsVector, applied to Target.
            var split = Target.Split(',');
            var x = Convert.ToDouble(split[0], CultureInfo.InvariantCulture);
            var y = Convert.ToDouble(split[1], CultureInfo.InvariantCulture);
            var z = Convert.ToDouble(split[2], CultureInfo.InvariantCulture);
            return new Vector3D(x, y, z);
        }

        public Vector3F RotateAroundAsVector3F()
        {
            // Same parsing rules as PosAsVector3F, applied to RotateAround.
            var split = RotateAround.Split(',');
            var x = Convert.ToSingle(split[0], CultureInfo.InvariantCulture);
            var y = Convert.ToSingle(split[1], CultureInfo.InvariantCulture);
            var z = Convert.ToSingle(split[2], CultureInfo.InvariantCulture);
            return new Vector3F(x, y, z);
        }

        public Vector3D RotateAroundAsVector()
        {
            // Same parsing rules as PosAsVector, applied to RotateAround.
            var split = RotateAround.Split(',');
            var x = Convert.ToDouble(split[0], CultureInfo.InvariantCulture);
            var y = Convert.ToDouble(split[1], CultureInfo.InvariantCulture);
            var z = Convert.ToDouble(split[2], CultureInfo.InvariantCulture);
            return new Vector3D(x, y, z);
        }

        public Point3Df PosAsPoint()
        {
            // Same single-precision parsing as PosAsVector3F, returned as a Point3Df.
            var split = Pos.Split(',');
            var x = Convert.ToSingle(split[0], CultureInfo.InvariantCulture);
            var y = Convert.ToSingle(split[1], CultureInfo.InvariantCulture);
            var z = Convert.ToSingle(split[2], CultureInfo.InvariantCulture);
            return new Point3Df(x, y, z);
        }

        public Point3Df TargetAsPoint()
        {
            // Same single-precision parsing as TargetAsVector3F, returned as a Point3Df.
            var split = Target.Split(',');
            var x = Convert.ToSingle(split[0], CultureInfo.InvariantCulture);
            var y = Convert.ToSingle(split[1], CultureInfo.InvariantCulture);
            var z = Convert.ToSingle(split[2], CultureInfo.InvariantCulture);
            return new Point3Df(x, y, z);
        }
    }
}
