using System;
using System.Globalization;
using System.IO;

/// <summary>
/// RDNAPTRANS(TM)2018, the transformation from ETRS89 (latitude, longitude, ellipsoidal height) to
/// the Dutch RD coordinates and NAP heights: a 3D similarity transformation to the Bessel 1841
/// ellipsoid, the RD correction grid (rdcorr2018.txt), the oblique stereographic projection of RD,
/// and NAP height = ellipsoidal height - the quasi-geoid height of the geoid grid (nlgeo2018.txt).
/// Both grids cover latitude 50..56 by 0.0125 and longitude 2..8 by 0.02 degrees (481 x 301 points)
/// and are read from text lines "latitude longitude value(s)" (degrees and metres). Without the RD
/// grid the result is pseudo-RD; without the geoid grid, or outside it, the NAP height is NaN.
/// </summary>
public class ClsRDnapTrans
{
    private const double PhiMin = 50, LambdaMin = 2, PhiStep = 0.0125, LambdaStep = 0.02;
    private const int PhiCount = 481, LambdaCount = 301;
    private double[][] _rdCorrection;
    private double[] _geoid;

    public double RD_x_lon = double.NaN;
    public double RD_y_lat = double.NaN;
    public double NAP_height = double.NaN;

    /// <summary>Loads grid 1 (RD correction: latitude and longitude corrections) or grid 2 (geoid heights).</summary>
    public bool Load_grid_file(string path, int count, int grid)
    {
        if (!File.Exists(path) || count != PhiCount * LambdaCount)
            return false;
        var values = new double[grid == 1 ? 2 : 1][];
        for (int k = 0; k < values.Length; k++)
            values[k] = new double[count];
        int read = 0;
        foreach (string line in File.ReadLines(path))
        {
            string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (f.Length < 2 + values.Length || !TryNumber(f[0], out double phi) || !TryNumber(f[1], out double lambda))
                continue;
            int i = (int)Math.Round((phi - PhiMin) / PhiStep), j = (int)Math.Round((lambda - LambdaMin) / LambdaStep);
            if (i < 0 || i >= PhiCount || j < 0 || j >= LambdaCount)
                continue;
            for (int k = 0; k < values.Length; k++)
                values[k][i * LambdaCount + j] = double.Parse(f[2 + k], CultureInfo.InvariantCulture);
            read++;
        }
        if (read != count)
            return false;
        if (grid == 1)
            _rdCorrection = values;
        else
            _geoid = values[0];
        return true;
    }

    public void Rdnaptrans_clear()
    {
        RD_x_lon = RD_y_lat = NAP_height = double.NaN;
    }

    /// <summary>ETRS89 degrees and ellipsoidal height in metres to RD x (east), y (north) and NAP height.</summary>
    public void ETRS89_to_RD(double phi, double lambda, double h)
    {
        // ETRS89 (GRS80) geocentric coordinates.
        double a = 6378137, e2 = Eccentricity2(1 / 298.257222101);
        double sinPhi = Math.Sin(Rad(phi)), cosPhi = Math.Cos(Rad(phi));
        double n = a / Math.Sqrt(1 - e2 * sinPhi * sinPhi);
        double x = (n + h) * cosPhi * Math.Cos(Rad(lambda)), y = (n + h) * cosPhi * Math.Sin(Rad(lambda)), z = (n * (1 - e2) + h) * sinPhi;

        // 3D similarity transformation ETRS89 -> RD Bessel (rotations in radians, coordinate frame).
        const double tX = -565.7346, tY = -50.4058, tZ = -465.2895, rX = 1.91513e-6, rY = -1.60365e-6, rZ = 9.09546e-6, s = 1 - 4.07242e-6;
        double xb = s * (x + rZ * y - rY * z) + tX;
        double yb = s * (-rZ * x + y + rX * z) + tY;
        double zb = s * (rY * x - rX * y + z) + tZ;

        // Geocentric -> geographic on Bessel 1841.
        double aB = 6377397.155, e2B = Eccentricity2(1 / 299.1528128);
        double p = Math.Sqrt(xb * xb + yb * yb), phiB = Math.Atan2(zb, p * (1 - e2B));
        for (int k = 0; k < 10; k++)
        {
            double nB = aB / Math.Sqrt(1 - e2B * Math.Sin(phiB) * Math.Sin(phiB));
            phiB = Math.Atan2(zb + e2B * nB * Math.Sin(phiB), p);
        }
        double phiDeg = Deg(phiB), lambdaDeg = Deg(Math.Atan2(yb, xb));

        // RD correction of the pseudo Bessel coordinates.
        if (_rdCorrection != null)
        {
            double dPhi = Interpolate(_rdCorrection[0], phiDeg, lambdaDeg), dLambda = Interpolate(_rdCorrection[1], phiDeg, lambdaDeg);
            if (!double.IsNaN(dPhi) && !double.IsNaN(dLambda))
            {
                phiDeg -= dPhi;
                lambdaDeg -= dLambda;
            }
        }

        // Oblique stereographic projection (conformal sphere) of RD.
        double e = Math.Sqrt(e2B), phi0 = Rad(52.156160556), lambda0 = Rad(5.387638889), k0 = 0.9999079;
        double sin0 = Math.Sin(phi0);
        double rho0 = aB * (1 - e2B) / Math.Pow(1 - e2B * sin0 * sin0, 1.5), nu0 = aB / Math.Sqrt(1 - e2B * sin0 * sin0);
        double r = Math.Sqrt(rho0 * nu0), nn = Math.Sqrt(1 + e2B * Math.Pow(Math.Cos(phi0), 4) / (1 - e2B));
        double w1 = Math.Pow((1 + sin0) / (1 - sin0) * Math.Pow((1 - e * sin0) / (1 + e * sin0), e), nn);
        double sinChi00 = (w1 - 1) / (w1 + 1);
        double c = (nn + sin0) * (1 - sinChi00) / ((nn - sin0) * (1 + sinChi00));
        double w2 = c * w1, chi0 = Math.Asin((w2 - 1) / (w2 + 1));
        double sinP = Math.Sin(Rad(phiDeg)), dL = nn * (Rad(lambdaDeg) - lambda0);
        double w = c * Math.Pow((1 + sinP) / (1 - sinP) * Math.Pow((1 - e * sinP) / (1 + e * sinP), e), nn);
        double chi = Math.Asin((w - 1) / (w + 1));
        double b = 1 + Math.Sin(chi) * Math.Sin(chi0) + Math.Cos(chi) * Math.Cos(chi0) * Math.Cos(dL);
        RD_x_lon = 155000 + 2 * r * k0 * Math.Cos(chi) * Math.Sin(dL) / b;
        RD_y_lat = 463000 + 2 * r * k0 * (Math.Sin(chi) * Math.Cos(chi0) - Math.Cos(chi) * Math.Sin(chi0) * Math.Cos(dL)) / b;

        NAP_height = h - Interpolate(_geoid, phi, lambda);
    }

    // Bilinear interpolation in a grid; NaN outside it or without it.
    private static double Interpolate(double[] grid, double phi, double lambda)
    {
        double fi = (phi - PhiMin) / PhiStep, fj = (lambda - LambdaMin) / LambdaStep;
        if (grid == null || fi < 0 || fj < 0 || fi > PhiCount - 1 || fj > LambdaCount - 1)
            return double.NaN;
        int i = Math.Min((int)fi, PhiCount - 2), j = Math.Min((int)fj, LambdaCount - 2);
        double di = fi - i, dj = fj - j;
        int at = i * LambdaCount + j;
        return (1 - di) * ((1 - dj) * grid[at] + dj * grid[at + 1]) + di * ((1 - dj) * grid[at + LambdaCount] + dj * grid[at + LambdaCount + 1]);
    }

    private static bool TryNumber(string text, out double value) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    private static double Eccentricity2(double f) => f * (2 - f);

    private static double Rad(double degrees) => degrees * Math.PI / 180;

    private static double Deg(double radians) => radians * 180 / Math.PI;
}
