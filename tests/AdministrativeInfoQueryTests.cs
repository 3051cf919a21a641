/*
 * These xunit tests run AdministrativeInfoQuery against the sample basemap. They cover point
 * lookups at four levels, the area lists for a closed square and an open outline, the edge rule of
 * the point-in-region test, the label point, and the lookup of a city's point file. The static
 * constructor corrects the application folder once, before the first test body runs. Several tests
 * share one closed square, whose expected towns are fixed by the sample data.
 */
using System;
using System.Drawing;
using System.Reflection;
using ALNETEC.GIS.EX;
using Xunit;

// Runs on the example's sample basemap, copied beside the test assembly.
public class AdministrativeInfoQueryTests
{
    // A closed square around the towns 清源镇 and 徐沟镇 of 清徐县, 太原市, 山西省.
    static readonly PointF[] square = { new PointF(112.3f, 37.3f), new PointF(112.8f, 37.3f), new PointF(112.8f, 37.8f), new PointF(112.3f, 37.8f), new PointF(112.3f, 37.3f) };

    /// <summary>
    /// The property is found by name among the non-public ones; if the runtime lacks it,
    /// GetProperty gives null and the call on it throws.
    /// </summary>
    static AdministrativeInfoQueryTests()
    {
        // The host's application folder ends with a separator, as the query's paths expect; the
        // AppDomain that xunit makes under Mono gives it without one.
        AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
        // Only a forward slash is checked, so "/tmp/tests" becomes "/tmp/tests/".
        if (!setup.ApplicationBase.EndsWith("/")) setup.ApplicationBase += "/";
    }

    [Fact]
    public void PointGivesTheAreaAtEachLevel()
    {
        // The point (112.4, 37.4) lies inside the square and inside 清源镇.
        Assert.Equal("山西省", AdministrativeInfoQuery.getProvinceOfPoint(112.4f, 37.4f));
        Assert.Equal("太原市", AdministrativeInfoQuery.getCityOfPoint(112.4f, 37.4f));
        Assert.Equal("清徐县", AdministrativeInfoQuery.getCountryOfPoint(112.4f, 37.4f));
        Assert.Equal("清源镇", AdministrativeInfoQuery.getTownOfPoint(112.4f, 37.4f));
    }

    [Fact]
    public void PointOutsideEveryAreaGivesEmpty()
    {
        // When no area is found the result is an empty string, not null.
        Assert.Equal("", AdministrativeInfoQuery.getProvinceOfPoint(100f, 30f));
        Assert.Equal("", AdministrativeInfoQuery.getTownOfPoint(112.1f, 37.1f));
    }

    [Fact]
    public void OutlineListsTheAreasItCovers()
    {
        // Arrays are compared in order, so the towns must come back with 清源镇 before 徐沟镇.
        Assert.Equal(new[] { "山西省" }, AdministrativeInfoQuery.getProvincesOfRegionCovered(square));
        Assert.Equal(new[] { "太原市" }, AdministrativeInfoQuery.getCitysOfRegionCovered(square));
        Assert.Equal(new[] { "清徐县" }, AdministrativeInfoQuery.getCountrysOfRegionCovered(square));
        Assert.Equal(new[] { "清源镇", "徐沟镇" }, AdministrativeInfoQuery.getTownsOfRegionCovered(square));
    }

    [Fact]
    public void OpenOutlineIsClosedBeforeTheCountyQuery()
    {
        // Only the closing edge, from the last point back to the first, crosses 清徐县.
        PointF[] open = { new PointF(111.5f, 37.5f), new PointF(111.5f, 36.5f), new PointF(113.5f, 36.5f) };
        Assert.Equal(new[] { "清徐县" }, AdministrativeInfoQuery.getCountrysOfRegionCovered(open));
    }

    [Fact]
    public void PointInRegionCountsTheEdgeAsInside()
    {
        Assert.True(AdministrativeInfoQuery.isPointInRegion(square, 112.5f, 37.5f));
        // The point with x = 112.8 lies exactly on the square's right edge, while 112.9 lies 0.1
        // beyond it.
        Assert.True(AdministrativeInfoQuery.isPointInRegion(square, 112.8f, 37.5f));
        Assert.False(AdministrativeInfoQuery.isPointInRegion(square, 112.9f, 37.5f));
    }

    [Fact]
    public void LabelPointIsTheCentreOrTheFirstOfThreePoints()
    {
        float lon, lat;
        AdministrativeInfoQuery.getLabelPoint(square, out lon, out lat);
        // The box centre is (112.3 + 112.8) / 2 = 112.55 and (37.3 + 37.8) / 2 = 37.55. The
        // comparison uses three decimal places because float sums are not exact.
        Assert.Equal(112.55f, lon, 3);
        Assert.Equal(37.55f, lat, 3);
        // Three points whose first and last coincide enclose no area, and the expected answer is
        // the first point, (1, 2).
        AdministrativeInfoQuery.getLabelPoint(new[] { new PointF(1, 2), new PointF(5, 6), new PointF(1, 2) }, out lon, out lat);
        Assert.Equal(new PointF(1, 2), new PointF(lon, lat));
    }

    [Fact]
    public void LabelPointSearchesTheBoxWhenItsCentreLiesOutside()
    {
        // An L along the top and right sides of the box 0..10: the centre and the lower-left
        // quarter lie outside.
        PointF[] l = { new PointF(0, 8), new PointF(0, 10), new PointF(10, 10), new PointF(10, 0), new PointF(8, 0), new PointF(8, 8), new PointF(0, 8) };
        float lon, lat;
        AdministrativeInfoQuery.getLabelPoint(l, out lon, out lat);
        // Only inside-ness is checked, not which point the search picks.
        Assert.True(AdministrativeInfoQuery.isPointInRegion(l, lon, lat));
        Assert.False(AdministrativeInfoQuery.isPointInRegion(l, 5, 5));
    }

    [Fact]
    public void PointFileGivesItsLevelFourNamesInsideTheRegionAndIsReadOncePerCity()
    {
        Assert.Equal(new[] { "清源镇", "徐沟镇" }, AdministrativeInfoQuery.getTownsOfPointSet(square, "太原市"));
        PointF[] zhengding = { new PointF(114.8f, 38.3f), new PointF(115.2f, 38.3f), new PointF(115.2f, 38.7f), new PointF(114.8f, 38.7f), new PointF(114.8f, 38.3f) };
        Assert.Equal(new[] { "正定镇" }, AdministrativeInfoQuery.getTownsOfPointSet(zhengding, "石家庄市"));
        // This is the folder of per-city point files, each named by the city plus ".txt".
        string dir = AppDomain.CurrentDomain.BaseDirectory + @"Addins\basemap\basemapdata\精细化\";
        // The "" here, after 石家庄市 was queried above, is the test's sign that the file was already
        // read. A file that does not exist gives null instead.
        Assert.Equal("", AdministrativeInfoQuery.readJinxihuaFileLater(dir + "石家庄市.txt"));
        Assert.Empty(AdministrativeInfoQuery.getTownsOfPointSet(zhengding, "保定市"));
        Assert.Null(AdministrativeInfoQuery.readJinxihuaFileLater(dir + "missing.txt"));
    }
}
