/*
 * Answers which province, city, country or town names contain a longitude/latitude point or are
 * crossed by a region. It does this with shapefiles kept in Addins\basemap\basemapdata under the
 * application's base directory, each loaded into a static GeometryLayer on first use and reused
 * for the rest of the process. Point queries snap the point against one layer and return the
 * "name" attribute of the first hit, or an empty string. Region queries turn the polygon into a
 * line strip, snap it, and collect the name of each hit. A second path caches the rows of a
 * per-city text file and keeps the level-4 names whose points lie inside a polygon;
 * isPointInRegion is also what getLabelPoint uses to search for an interior label position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using GeoAPI.Coordinates;
using SandMap.Tools;
using SandMap;
using SandMap.Layers;
using Gis.Data.Providers.ShapeFile;
namespace ALNETEC.GIS.EX
{

    /// <summary>
    /// One row of a per-city text file as parsed by readJinxihuaFileLater, which fills lon, lat,
    /// level and name from the first four space-separated columns and leaves x and y unset.
    /// </summary>
    public class jinxihuaXinZhengPoint
    {
        /// <summary>
        /// Read from the first column of the row and later tested against a region as the x
        /// coordinate.
        /// </summary>
        public float lon;
        public float lat;
        public float x;
        public float y;
        /// <summary>
        /// Whole-number third column; getTownsOfPointSet keeps only rows whose level is 4.
        /// </summary>
        public int level;
        /// <summary>
        /// Fourth column only, so a name written with spaces in the file keeps just its first word.
        /// </summary>
        public string name;
    }

    /// <summary>
    /// Micaps数据结构
    /// </summary>
     [Serializable]
    public struct AlnetecPoint
    {
        /// <summary>
        /// 站点经度
        /// </summary>
        public float lon;
        /// <summary>
        /// 站点纬度
        /// </summary>
        public float lat;
       }
    /// <summary>
    /// All state is static: the four layers start null, and each one is built the first time a
    /// query at that level runs. The point methods share one pattern and the region methods
    /// another, differing mainly in which layer they use.
    /// </summary>
    public static class AdministrativeInfoQuery
    {
        #region 字段

        /// <summary>
        /// 省地图路径
        /// </summary>
        private const string provinceShpFilePath = @"province.shp";
        /// <summary>
        /// 市地图路径
        /// </summary>
        private const string cityShpFilePath = @"city.shp";
        /// <summary>
        /// 县地图路径
        /// </summary>
        private const string countryShpFilePath = @"country.shp";
        /// <summary>
        /// 镇地图路径
        /// </summary>
        private const string townShpFilePath =@"town.shp";

        /// <summary>
        /// 省图层
        /// </summary>
        static GeometryLayer provinceLayer = null;
        /// <summary>
        /// 市图层
        /// </summary>
        static GeometryLayer cityLayer = null;
        /// <summary>
        /// 县图层
        /// </summary>
        static GeometryLayer countryLayer = null;
        /// <summary>
        /// 镇图层
        /// </summary>
        static GeometryLayer townLayer = null;

        /// <summary>
        /// Holds the jinxihuaXinZhengPoint rows of the file named by jinxihuaFileName. It is
        /// cleared and read again when another file is asked for.
        /// </summary>
        static ArrayList jinxihuaXinZhengListForSwan = new ArrayList();
        /// <summary>
        /// The path last passed to readJinxihuaFileLater, recorded even when that file is missing
        /// or could not be read.
        /// </summary>
        static string jinxihuaFileName = null;
        #endregion
        /// <summary>
        /// 打开晋西化数据
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string readJinxihuaFileLater(string filename)
        {
            // An empty string means this file's rows are already cached, so it is not read again.
            if (jinxihuaXinZhengListForSwan.Count > 0 && filename == jinxihuaFileName) return ("");
            // Clearing before the existence check means that asking for a missing file also drops
            // the rows of the file cached before it.
            jinxihuaXinZhengListForSwan.Clear();
            // Because the cache test above also needs at least one row, a path whose read produced
            // no rows is read again on the next call.
            jinxihuaFileName = filename;
            // Returns null for a missing file, leaving no rows cached.
            if(!File.Exists(filename)) return null;
            // Declared outside the try so the finally below can close it.
            StreamReader reader=null;
            try
            {
                // Encoding.Default decodes with the machine's default code page, so the names in
                // the file must be written in that encoding to come out right.
                reader = new StreamReader(File.OpenRead(filename), Encoding.Default);
            }
            catch (Exception ex)
            {
                // An open failure also returns null, the same as a missing file; in both cases the
                // cache is left empty.
                return null;
            }
            try
            {
                // The loop ends on a line that splits into no columns, or on any exception thrown
                // while reading, splitting or converting. Rows added before that point stay in the
                // list.
                while (true)
                {
                    string line = reader.ReadLine();
                    // RemoveEmptyEntries makes runs of spaces one separator, so "112.5  37.8 4 A"
                    // still yields four columns.
                    string[] cols = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (cols.Length == 0 || cols == null) break;

                    jinxihuaXinZhengPoint spot = new jinxihuaXinZhengPoint();
                    spot.lon = (float)(Convert.ToDouble(cols[0]));
                    spot.lat = (float)(Convert.ToDouble(cols[1]));
                    // A row whose third column is not an integer stops the read here, and the rows
                    // after it are not loaded.
                    spot.level = Convert.ToInt32(cols[2]);

                    spot.name = cols[3];
                    // Rows are kept in file order, which is also the order in which
                    // getTownsOfPointSet returns names.
                    jinxihuaXinZhengListForSwan.Add(spot);
               }
            }
            catch (Exception exception)
            {
            }
            finally
            {
                // Runs however the loop ended, so the file handle is released even when a line
                // fails to parse.
                reader.Close();
            }
            // Null is returned after a read as well, so the empty string from a cache hit is the
            // only result that differs from the others.
            return(null);
        }
        
        /// <summary>
        /// 获取经纬度坐标点所在省名称
        /// </summary>
        /// <param name="lat">纬度</param>
        /// <param name="lon">经度</param>
        /// <returns>省名称</returns>
        public static string getProvinceOfPoint(float lon, float lat)
        {
            // There is no try here, unlike the region queries, so a failure to open the shapefile
            // reaches the caller, and the layer stays null for the next attempt.
            if (provinceLayer == null)
            {
                // Example: a base directory of C:\App\ gives
                // C:\App\Addins\basemap\basemapdata\province.shp.
                string path = System.AppDomain.CurrentDomain.BaseDirectory + @"Addins\basemap\basemapdata\"+provinceShpFilePath;
                 ShapeFileProvider shapeFileprovider = new ShapeFileProvider(path,
                                                                              SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory,
                                                                              SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.CoordinateSystemFactory);
                 provinceLayer = new GeometryLayer(shapeFileprovider, false);
            }


            SandMap.Utilities.IGeoFactoryProvider gf = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider;
            // A new snapper is created for every call; nothing about it is kept between queries.
            IFeatureSnapper snapper = new FeatureSnapper(gf.DefaultGeometryFactory, null);
            List<IFeatureLayer> layers = new List<IFeatureLayer>();
            layers.Add(provinceLayer);
            // Longitude is passed as x and latitude as y, matching the order of the parameters.
            IEnumerable<SnapResult> snapResults = snapper.SnapPoint(new SandMap.Rendering2D.Point2D(lon, lat), layers);
            if (snapResults.Count() != 0)
            {
                // Only the first result is used, so when several provinces match, the returned
                // name depends on the order the snapper yields them.
                SnapResult snapresult = snapResults.ElementAt(0);

                FeatureLayer featureLayer = snapresult.layer as FeatureLayer;
                // First throws when no feature carries the snapped ID instead of returning null,
                // so the check below only guards a null element.
                IFeature feature = featureLayer.Features.First(f => f.ID == snapresult.featureID);
                if (feature != null)
                {
                    // The attribute is looked up as "name" regardless of its case in the
                    // shapefile.
                    return feature.GetIgnoreCase("name").ToString();
                }
            }
            // The empty string stands for no hit, which callers can test for without a null check.
            return string.Empty;
        }

        /// <summary>
        /// 获取经纬度坐标点所在市名称
        /// </summary>
        /// <param name="lat">纬度</param>
        /// <param name="lon">经度</param>
        /// <returns>市名称</returns>
        public static string getCityOfPoint(float lon, float lat)
        {
            
            // Loads city.shp once, the same way getProvinceOfPoint loads the province layer.
            if(cityLayer==null)
            {
                string path = System.AppDomain.CurrentDomain.BaseDirectory + @"Addins\basemap\basemapdata\" + cityShpFilePath;
                ShapeFileProvider shapeFileprovider = new ShapeFileProvider(path,
                                                                              SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory,
                                                                              SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.CoordinateSystemFactory);
                cityLayer = new GeometryLayer(shapeFileprovider, false);
            }
            SandMap.Utilities.IGeoFactoryProvider gf = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider;
            IFeatureSnapper snapper = new FeatureSnapper(gf.DefaultGeometryFactory, null);
            List<IFeatureLayer> layers = new List<IFeatureLayer>();
            layers.Add(cityLayer);
            IEnumerable<SnapResult> snapResults = snapper.SnapPoint(new SandMap.Rendering2D.Point2D(lon, lat), layers);
            if (snapResults.Count() != 0)
            {
                // When several cities match, the name depends on the order of the snapper's
                // results.
                SnapResult snapresult = snapResults.ElementAt(0);

                FeatureLayer featureLayer = snapresult.layer as FeatureLayer;
                IFeature feature = featureLayer.Features.First(f => f.ID == snapresult.featureID);
                if (feature != null)
                {
                    return feature.GetIgnoreCase("name").ToString();
                }
            }
            // An empty string is returned when no city feature is hit by the point.
            return string.Empty;
        }

        /// <summary>
        /// 获取经纬度坐标点所在县名称
        /// </summary>
        /// <param name="lat">纬度</param>
        /// <param name="lon">经度</param>
        /// <returns>县名称</returns>
        public static string getCountryOfPoint(float lon, float lat)
        {
            // Loads country.shp once and keeps it in countryLayer for the other country query.
            if (countryLayer == null)
            {
                string path = System.AppDomain.CurrentDomain.BaseDirectory + @"Addins\basemap\basemapdata\" + countryShpFilePath;
                ShapeFileProvider shapeFileprovider = new ShapeFileProvider(path,
                                                                              SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory,
                                                                              SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.CoordinateSystemFactory);
                countryLayer = new GeometryLayer(shapeFileprovider, false);
            }
            SandMap.Utilities.IGeoFactoryProvider gf = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider;
            IFeatureSnapper snapper = new FeatureSnapper(gf.DefaultGeometryFactory, null);
            List<IFeatureLayer> layers = new List<IFeatureLayer>();
            layers.Add(countryLayer);
            IEnumerable<SnapResult> snapResults = snapper.SnapPoint(new SandMap.Rendering2D.Point2D(lon, lat), layers);
            if (snapResults.Count() != 0)
            {
                SnapResult snapresult = snapResults.ElementAt(0);

                FeatureLayer featureLayer = snapresult.layer as FeatureLayer;
                IFeature feature = featureLayer.Features.First(f => f.ID == snapresult.featureID);
                if (feature != null)
                {
                    return feature.GetIgnoreCase("name").ToString();
                }
            }
            // An empty string is returned when no country feature is hit.
            return string.Empty;
        }

        /// <summary>
        /// 获取经纬度坐标点所在镇名称
        /// </summary>
        /// <param name="lat">纬度</param>
        /// <param name="lon">经度</param>
        /// <returns>镇名称</returns>
        public static string getTownOfPoint(float lon, float lat)
        {
            // Loads town.shp once and keeps it in townLayer, which getTownsOfRegionCovered also
            // uses.
            if (townLayer == null)
            {
                string path = System.AppDomain.CurrentDomain.BaseDirectory + @"Addins\basemap\basemapdata\" + townShpFilePath;
                ShapeFileProvider shapeFileprovider = new ShapeFileProvider(path,
                                                                              SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory,
                                                                              SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.CoordinateSystemFactory);
                townLayer = new GeometryLayer(shapeFileprovider, false);
            }
            SandMap.Utilities.IGeoFactoryProvider gf = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider;
            IFeatureSnapper snapper = new FeatureSnapper(gf.DefaultGeometryFactory, null);
            List<IFeatureLayer> layers = new List<IFeatureLayer>();
            layers.Add(townLayer);
            IEnumerable<SnapResult> snapResults = snapper.SnapPoint(new SandMap.Rendering2D.Point2D(lon, lat), layers);
            if (snapResults.Count() != 0)
            {
                SnapResult snapresult = snapResults.ElementAt(0);

                FeatureLayer featureLayer = snapresult.layer as FeatureLayer;
                IFeature feature = featureLayer.Features.First(f => f.ID == snapresult.featureID);
                if (feature != null)
                {
                    return feature.GetIgnoreCase("name").ToString();
                }
            }
            // An empty string is returned when no town feature is hit.
            return string.Empty;
        }

        /// <summary>
        /// 获取区域内所涵盖的省名称
        /// </summary>
        /// <param name="region">区域</param>
        /// <returns>省名称</returns>
        public static List<string> getProvincesOfRegionCovered(PointF[] region)
        {
            if (provinceLayer == null)
            {
                // Load failures are caught here, so the caller gets an empty list and a later call
                // tries the file again.
                try
                {
                    string path = System.AppDomain.CurrentDomain.BaseDirectory + @"Addins\basemap\basemapdata\" + provinceShpFilePath;
                    ShapeFileProvider shapeFileprovider = new ShapeFileProvider(path,
                                                                                  SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory,
                                                                                  SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.CoordinateSystemFactory);
                    provinceLayer = new GeometryLayer(shapeFileprovider, false);
                }
                catch (Exception ex)
                {
                    return new List<string>();
                }
            }

            SandMap.Utilities.IGeoFactoryProvider gf = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider;
            IFeatureSnapper snapper = new FeatureSnapper(gf.DefaultGeometryFactory, null);
            List<IFeatureLayer> layers = new List<IFeatureLayer>();
            layers.Add(provinceLayer);
            List<SandMap.Rendering2D.Point2D> regionPoints = new List<SandMap.Rendering2D.Point2D>();
            // The region needs at least one point, since regionPoints[0] is read right after this
            // loop.
            for (int i = 0; i < region.Count(); i++)
            {
                regionPoints.Add(new SandMap.Rendering2D.Point2D(region[i].X, region[i].Y));
            }
            // Appends the first vertex when the last one differs, so the strip returns to its
            // start: A,B,C becomes A,B,C,A.
            if (regionPoints[0] != regionPoints[regionPoints.Count - 1])
            {
                regionPoints.Add(new SandMap.Rendering2D.Point2D(region[0].X, region[0].Y));
            }
            // The closed outline is snapped as a line strip, so results come from features that
            // the outline itself touches.
            IEnumerable<SnapResult> snapResults = snapper.SnapLineStrip(regionPoints, layers);

            if (snapResults.Count() != 0)
            {
                List<string> names = new List<string>();
                // Names are added without checking for repeats, so a province the snapper returns
                // twice appears twice in the list.
                for (int i = 0; i < snapResults.Count(); i++)
                {
                    SnapResult snapresult = snapResults.ElementAt(i);

                    FeatureLayer featureLayer = snapresult.layer as FeatureLayer;
                    IFeature feature = featureLayer.Features.First(f => f.ID == snapresult.featureID);
                    if (feature != null)
                    {
                        names.Add(feature.GetIgnoreCase("name").ToString());
                    }
                }


                return names;
            }
            // Both no hits and a failed layer load give an empty list rather than null.
            return new List<string>();

        }

        /// <summary>
        /// 获取区域内所涵盖的市名称
        /// </summary>
        /// <param name="region">区域</param>
        /// <returns>市名称</returns>
        public static List<string> getCitysOfRegionCovered(PointF[] region)
        {
            // Like the province version, a failed load returns an empty list and leaves cityLayer
            // null.
            if (cityLayer == null)
            {
                try
                {
                    string path = System.AppDomain.CurrentDomain.BaseDirectory + @"Addins\basemap\basemapdata\" + cityShpFilePath;
                    ShapeFileProvider shapeFileprovider = new ShapeFileProvider(path,
                                                                                  SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory,
                                                                                  SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.CoordinateSystemFactory);
                    cityLayer = new GeometryLayer(shapeFileprovider, false);
                }
                catch (Exception ex)
                {
                    return new List<string>();
                }
            }

            SandMap.Utilities.IGeoFactoryProvider gf = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider;
            IFeatureSnapper snapper = new FeatureSnapper(gf.DefaultGeometryFactory, null);
            List<IFeatureLayer> layers = new List<IFeatureLayer>();
            layers.Add(cityLayer);

            List<SandMap.Rendering2D.Point2D> regionPoints = new List<SandMap.Rendering2D.Point2D>();
            for (int i = 0; i < region.Count(); i++)
            {
                regionPoints.Add(new SandMap.Rendering2D.Point2D(region[i].X, region[i].Y));
            }
            // Closes the outline in the same way as the province query does.
            if (regionPoints[0] != regionPoints[regionPoints.Count - 1])
            {
                regionPoints.Add(new SandMap.Rendering2D.Point2D(region[0].X, region[0].Y));
            }
            IEnumerable<SnapResult> snapResults = snapper.SnapLineStrip(regionPoints, layers);
            if (snapResults.Count() != 0)
            {
                List<string> names = new List<string>();
                for (int i = 0; i < snapResults.Count(); i++)
                {
                    SnapResult snapresult = snapResults.ElementAt(i);

                    FeatureLayer featureLayer = snapresult.layer as FeatureLayer;
                    IFeature feature = featureLayer.Features.First(f => f.ID == snapresult.featureID);
                    if (feature != null)
                    {
                        // A feature whose name cannot be read is skipped, and the rest of the list
                        // is still returned.
                        try
                        {
                            names.Add(feature.GetIgnoreCase("name").ToString());
                        }
                        catch (Exception ex)
                        { }
                    }
                }


                return names;
            }
            return new List<string>();

        }

        /// <summary>
        /// 获取区域内所涵盖的县名称
        /// </summary>
        /// <param name="region">区域</param>
        /// <returns>县名称</returns>
        public static List<string> getCountrysOfRegionCovered(PointF[] region)
        {
            // Like the province version, a failed load returns an empty list and leaves
            // countryLayer null.
            if (countryLayer == null)
            {
                try
                {
                    string path = System.AppDomain.CurrentDomain.BaseDirectory + @"Addins\basemap\basemapdata\" + countryShpFilePath;
                    ShapeFileProvider shapeFileprovider = new ShapeFileProvider(path,
                                                                                  SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory,
                                                                                  SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.CoordinateSystemFactory);
                    countryLayer = new GeometryLayer(shapeFileprovider, false);
                }
                catch (Exception ex)
                {
                    return new List<string>();
                }
            }

            SandMap.Utilities.IGeoFactoryProvider gf = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider;
            IFeatureSnapper snapper = new FeatureSnapper(gf.DefaultGeometryFactory, null);
            List<IFeatureLayer> layers = new List<IFeatureLayer>();
            layers.Add(countryLayer);
            List<SandMap.Rendering2D.Point2D> regionPoints = new List<SandMap.Rendering2D.Point2D>();
            for (int i = 0; i < region.Count(); i++)
            {
                regionPoints.Add(new SandMap.Rendering2D.Point2D(region[i].X, region[i].Y));
            }
            // Closes the outline in the same way as the province query does.
            if (regionPoints[0] != regionPoints[regionPoints.Count - 1])
            {
                regionPoints.Add(new SandMap.Rendering2D.Point2D(region[0].X, region[0].Y));
            }
            IEnumerable<SnapResult> snapResults = snapper.SnapLineStrip(regionPoints, layers);
            if (snapResults.Count() != 0)
            {
                List<string> names = new List<string>();
                for (int i = 0; i < snapResults.Count(); i++)
                {
                    SnapResult snapresult = snapResults.ElementAt(i);

                    FeatureLayer featureLayer = snapresult.layer as FeatureLayer;
                    IFeature feature = featureLayer.Features.First(f => f.ID == snapresult.featureID);
                    if (feature != null)
                    {
                        // A feature whose name cannot be read is skipped, as in the city query.
                        try
                        {
                            names.Add(feature.GetIgnoreCase("name").ToString());
                        }
                        catch (Exception ex)
                        { }
                    }
                }


                return names;
            }
            return new List<string>();
         }

        /// <summary>
        /// Finds a position inside the polygon given by points, for placing a label. It first tries
        /// the centre of the bounding box, then grids that get finer with each pass, and returns
        /// the first grid point that isPointInRegion accepts.
        /// </summary>
        public static void getLabelPoint(PointF[] points,out float lon,out float lat)
        {
            // The min/max scan starts from these values, so it expects coordinates between -9999
            // and 9999.
            float x1 = 9999;
            float x2 = -9999;

            float y1 = 9999;
            float y2 = -9999;
            // The outputs hold these values until a position is found.
            lon = -9999;
            lat = -9999;

            for (int i = 0; i < points.Length; i++)
            {
                if (x1 > points[i].X)
                {
                    x1 = points[i].X;
                }
                if (y1 > points[i].Y)
                {
                    y1 = points[i].Y;
                }
                if (x2 < points[i].X)
                {
                    x2 = points[i].X;
                }
                if (y2 < points[i].Y)
                {
                    y2 = points[i].Y;
                }
            }

            // With exactly three points, the first point is returned as it is and no search is
            // done.
            if (points.Length == 3)
            {
                lon = points[0].X;
                lat = points[0].Y;
                return;
            }

            bool isIn = false;
            // Holds the number of divisions along each axis; it starts at 2 so that the first test
            // is the box centre.
            int fenshu = 2;
            // Example: x from 100 to 110 gives midX = 105, the box centre.
            float midX = x1 + (x2 - x1) / fenshu;
            float midY = y1 + (y2 - y1) / fenshu;
            // Example: for a square running from 0 to 10 on each axis, the point (5, 5) is tested,
            // and if it is inside, the method stops here.
            isIn = isPointInRegion(points, midX, midY);
            if (isIn)
            {
                lon = midX;
                lat = midY;  
                return;
            }

            while (!isIn)
            {
                // Each pass doubles the divisions. Grid indices run from 1 to fenshu - 1, so the
                // whole box is searched. For x 100..110: fenshu 4 tries x = 102.5, 105 and 107.5.
                // Each row is scanned left to right, starting from the lowest row.
                fenshu *= 2;
                // Example: with x1 = 100, x2 = 110 and fenshu 8, stepX is 1.25. Every point from
                // an earlier pass lies on the finer grid as well, so it is tested again.
                float stepX = (x2 - x1) / fenshu;
                float stepY = (y2 - y1) / fenshu;
                for (int i = 1; i < fenshu; i++)
                {
                    for (int j = 1; j < fenshu; j++)
                    {
                        float gridX = j * stepX + x1;
                        // The outer index i chooses the row (y) and the inner index j the column
                        // (x).
                        float gridY = i * stepY + y1;
                        isIn = isPointInRegion(points, gridX, gridY);

                        if (isIn)
                        {
                            lon = gridX;
                            lat = gridY;
                            return;
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Builds a polygon from points on each call and tests it with Intersects, so a point lying
        /// exactly on an edge counts as inside. The points are used as given, without being closed
        /// here.
        /// </summary>
        public static bool isPointInRegion(PointF[] points, float lon, float lat)
        {
            // ConvertTo is enumerated here, and this is the step that turns each PointF into a
            // coordinate.
            ICoordinateSequence coordinates = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory.CoordinateSequenceFactory.Create(ConvertTo(points));
            GeoAPI.Geometries.ILinearRing lr = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory.CreateLinearRing(coordinates);
            GeoAPI.Geometries.IPolygon pgon = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory.CreatePolygon(lr);
            GeoAPI.Geometries.IPoint geom = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory.CreatePoint2D(lon, lat);

           return pgon.Intersects(geom);
        }

        /// <summary>
        /// A lazy iterator: a coordinate is created only as the consumer enumerates it, one per
        /// PointF, in order.
        /// </summary>
        public static IEnumerable<ICoordinate> ConvertTo(PointF[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                yield return SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.CoordinateFactory.Create(points[i].X, points[i].Y);
            }
        }


        /// <summary>
        /// 获取区域内所涵盖的镇名称
        /// </summary>
        /// <param name="region">区域</param>
        /// <returns>镇名称</returns>
        public static List<string> getTownsOfRegionCovered(PointF[] region)
        {
            // A failed load returns an empty list and leaves townLayer null, as in the other
            // region queries.
            if (townLayer == null)
            {
                try
                {
                    string path = System.AppDomain.CurrentDomain.BaseDirectory + @"Addins\basemap\basemapdata\" + townShpFilePath;
                    ShapeFileProvider shapeFileprovider = new ShapeFileProvider(path,
                                                                                  SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.DefaultGeometryFactory,
                                                                                  SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider.CoordinateSystemFactory);
                    townLayer = new GeometryLayer(shapeFileprovider, false);
                }
                catch (Exception ex)
                {
                    return new List<string>();
                }
            }

            if (townLayer == null)
            {
                string filename = System.AppDomain.CurrentDomain.BaseDirectory + @"Addins\basemap\basemapdata\" + townShpFilePath;
                readJinxihuaFileLater(filename);
               
            }

            SandMap.Utilities.IGeoFactoryProvider gf = SandMap.Utilities.SandMapServiceProvider.GeoFactoryProvider;
            IFeatureSnapper snapper = new FeatureSnapper(gf.DefaultGeometryFactory, null);
            List<IFeatureLayer> layers = new List<IFeatureLayer>();
            layers.Add(townLayer);

            // The points go to SnapLineStrip as given; unlike the other region queries, the first
            // point is not appended to close the outline.
            List<SandMap.Rendering2D.Point2D> regionPoints = new List<SandMap.Rendering2D.Point2D>();
            for (int i = 0; i < region.Count(); i++)
            {
                regionPoints.Add(new SandMap.Rendering2D.Point2D(region[i].X, region[i].Y));
            }
            IEnumerable<SnapResult> snapResults = snapper.SnapLineStrip(regionPoints, layers);
            // An empty list is returned when the strip touches no town.
            if (snapResults.Count() != 0)
            {
                List<string> names = new List<string>();
                for (int i = 0; i < snapResults.Count(); i++)
                {
                    SnapResult snapresult = snapResults.ElementAt(i);

                    FeatureLayer featureLayer = snapresult.layer as FeatureLayer;
                    IFeature feature = featureLayer.Features.First(f => f.ID == snapresult.featureID);
                    if (feature != null)
                    {
                        names.Add(feature.GetIgnoreCase("name").ToString());
                    }
                }


                return names;
            }
            return new List<string>();
        }

        /// <summary>
        /// Uses a per-city text file rather than the town shapefile, and returns the names of
        /// level-4 rows whose points lie inside region.
        /// </summary>
        public static List<string> getTownsOfPointSet(PointF[] region,string currentsetCity)
        {
            // The file is named after currentsetCity with a .txt extension, in a subfolder of
            // basemapdata, so currentsetCity must match a file there.
            string filename = System.AppDomain.CurrentDomain.BaseDirectory + @"Addins\basemap\basemapdata\精细化\" + currentsetCity + ".txt";
            // The rows stay cached until another city's file is asked for.
            readJinxihuaFileLater(filename);

            List<string> names = new List<string>();
            // The read's return value is not checked: a missing or unopenable file leaves the list
            // empty, which gives an empty result here.
            for (int i = 0; i < jinxihuaXinZhengListForSwan.Count; i++)
            {
                float x = ((jinxihuaXinZhengPoint)jinxihuaXinZhengListForSwan[i]).lon;
                float y = ((jinxihuaXinZhengPoint)jinxihuaXinZhengListForSwan[i]).lat;
                string name = ((jinxihuaXinZhengPoint)jinxihuaXinZhengListForSwan[i]).name;
                // Because && stops early, the polygon test, which rebuilds the polygon each time,
                // runs only for rows whose level is 4.
                if (((jinxihuaXinZhengPoint)jinxihuaXinZhengListForSwan[i]).level == 4 && isPointInRegion(region, x,y))
                {
                    names.Add(name);
                }
            }

            // Names come back in file order, and a name that appears on two rows is listed twice.
            return names;
 
        }
    }
}
