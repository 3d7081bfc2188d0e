using System;
using TelControlns;
using Xunit;

/// <summary>
/// The PointXP model through the program's wrapper MyMonoPointXP, as TelControl uses it with the
/// "use PointXP" setting: calibration points, then conversions between sky and encoders.
/// </summary>
public class PointXPTests
{
    const double D2R = Math.PI / 180, AS2R = D2R / 3600;

    [Fact]
    public void IndexOffsetsInTheCalibrationPointsAreRemovedByTheModel() => Ui.Run(() =>
    {
        // pxp learns the mount's errors; plain has no points and gives the error-free encoders.
        var pxp = new MyMonoPointXP { Latitude = 45.0, Longitude = -100.0, MountType = 0 };    // alt-az
        var plain = new MyMonoPointXP { Latitude = 45.0, Longitude = -100.0, MountType = 0 };
        double lst = 3.0, jd = 2460676.5, theta = 0, phi = 0;
        // The mount reads 0.4 degrees too much in azimuth and 0.15 degrees too little in altitude.
        double azOffset = 0.4 * D2R, altOffset = -0.15 * D2R;
        for (int i = 0; i < 12; i++)
        {
            double ra = lst + (i - 5.5) * 0.2, dec = (i % 3 * 25 - 10) * D2R;
            plain.CelestialToEncoder(lst, jd, ra, dec, 1, ref theta, ref phi);
            pxp.AddCalPoint(phi + azOffset, theta + altOffset, ra, dec, lst, jd, "", "");
        }
        Assert.Equal(12, pxp.NumCalPoints);
        double maxSel = 1, rmsSel = 1, maxAll = 1, rmsAll = 1;
        pxp.GetErrors(ref maxSel, ref rmsSel, ref maxAll, ref rmsAll);
        Assert.InRange(maxSel / AS2R, 0.0, 0.1);

        // A star that is no calibration point: the encoders the model asks for carry the offsets,
        // and those encoders read back as the star.
        double sRa = lst + 0.6, sDec = 30 * D2R, plainTheta = 0, plainPhi = 0, ra2 = 0, dec2 = 0;
        pxp.CelestialToEncoder(lst, jd, sRa, sDec, 1, ref theta, ref phi);
        plain.CelestialToEncoder(lst, jd, sRa, sDec, 1, ref plainTheta, ref plainPhi);
        Assert.InRange(Math.Abs(Math.IEEERemainder(phi - plainPhi - azOffset, 2 * Math.PI)) / AS2R, 0.0, 1.0);
        Assert.InRange(Math.Abs(theta - plainTheta - altOffset) / AS2R, 0.0, 1.0);
        pxp.EncoderToCelestial(lst, jd, theta, phi, ref ra2, ref dec2);
        Assert.InRange(Math.Abs(ra2 - sRa) * Math.Cos(sDec) / AS2R, 0.0, 1.0);
        Assert.InRange(Math.Abs(dec2 - sDec) / AS2R, 0.0, 1.0);
        pxp.ClosePXPAX();
        plain.ClosePXPAX();
    });
}
