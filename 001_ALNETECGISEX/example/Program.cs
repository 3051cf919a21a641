// Does the host program's part for AdministrativeInfoQuery: the sample basemap lies beside the exe
// under Addins/basemap/basemapdata/, and the arguments pick the query.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using ALNETEC.GIS.EX;

static class Program
{
    static int Main(string[] args)
    {
        Console.OutputEncoding = new UTF8Encoding(false);
        if (args.Length == 3 && args[0] == "point")
        {
            // Both numbers are parsed with the invariant culture, so "112.4" reads the same on a
            // machine whose culture writes decimals with a comma; a value that is not a number
            // throws, and Main has no handler for it.
            float lon = float.Parse(args[1], CultureInfo.InvariantCulture);
            float lat = float.Parse(args[2], CultureInfo.InvariantCulture);
            Console.WriteLine("province: " + AdministrativeInfoQuery.getProvinceOfPoint(lon, lat));
            Console.WriteLine("city: " + AdministrativeInfoQuery.getCityOfPoint(lon, lat));
            Console.WriteLine("county: " + AdministrativeInfoQuery.getCountryOfPoint(lon, lat));
            Console.WriteLine("town: " + AdministrativeInfoQuery.getTownOfPoint(lon, lat));
            return 0;
        }
        // Five arguments are the least allowed: "region", the city, and three points, as in region
        // 太原市 112.3,37.3 112.8,37.3 112.8,37.8.
        if (args.Length >= 5 && args[0] == "region")
        {
            // Each argument after the city is split at the comma into longitude and latitude; an
            // argument without a comma makes p[1] throw.
            PointF[] region = args.Skip(2).Select(a => a.Split(','))
                .Select(p => new PointF(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture)))
                .ToArray();
            // The host hands on closed rings: the first point repeated at the end.
            if (region[0] != region[region.Length - 1]) region = region.Concat(new[] { region[0] }).ToArray();
            // All four coverage queries and the label point get the same ring, closed by the step
            // above.
            Console.WriteLine("provinces: " + string.Join(", ", AdministrativeInfoQuery.getProvincesOfRegionCovered(region)));
            Console.WriteLine("cities: " + string.Join(", ", AdministrativeInfoQuery.getCitysOfRegionCovered(region)));
            Console.WriteLine("counties: " + string.Join(", ", AdministrativeInfoQuery.getCountrysOfRegionCovered(region)));
            Console.WriteLine("towns: " + string.Join(", ", AdministrativeInfoQuery.getTownsOfRegionCovered(region)));
            float labelLon, labelLat;
            AdministrativeInfoQuery.getLabelPoint(region, out labelLon, out labelLat);
            Console.WriteLine("label point: {0} {1}", labelLon.ToString(CultureInfo.InvariantCulture), labelLat.ToString(CultureInfo.InvariantCulture));
            // The city argument is passed on to getTownsOfPointSet along with the ring, and also
            // serves as the label of the printed line.
            Console.WriteLine(args[1] + " points inside: " + string.Join(", ", AdministrativeInfoQuery.getTownsOfPointSet(region, args[1])));
            return 0;
        }
        // Any other shape of arguments, such as "point 112.4" with one number, prints the usage to
        // standard error and exits with 1.
        Console.Error.WriteLine("usage: GisExample point LON LAT");
        Console.Error.WriteLine("       GisExample region CITY LON,LAT LON,LAT LON,LAT ...");
        return 1;
    }
}
