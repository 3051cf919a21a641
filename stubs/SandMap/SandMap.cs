// Stand-in for the GIS library's map types: only what AdministrativeInfoQuery calls. Shapefiles
// are read with NetTopologySuite.IO.Esri.Shapefile and tested with NetTopologySuite.
using System;
using System.Collections.Generic;
using System.Linq;
using GeoAPI.Coordinates;
using GeoAPI.Geometries;
using Gis.Data.Providers.ShapeFile;
using SandMap.Layers;
using SandMap.Rendering2D;
using SandMap.Utilities;
using Nts = NetTopologySuite.Geometries;

namespace SandMap
{
    public interface IFeature
    {
        int ID { get; }
        Nts.Geometry Geometry { get; }
        /// <summary>The attribute's value; a name that the feature lacks throws.</summary>
        object GetIgnoreCase(string attributeName);
    }
}

namespace SandMap.Utilities
{
    /// <summary>Placeholder: coordinate systems are only handed on, never used.</summary>
    public class CoordinateSystemFactory { }

    public interface IGeoFactoryProvider
    {
        GeometryFactory DefaultGeometryFactory { get; }
        CoordinateFactory CoordinateFactory { get; }
        CoordinateSystemFactory CoordinateSystemFactory { get; }
    }

    public static class SandMapServiceProvider
    {
        private static readonly IGeoFactoryProvider provider = new DefaultGeoFactoryProvider();

        public static IGeoFactoryProvider GeoFactoryProvider { get { return provider; } }

        private class DefaultGeoFactoryProvider : IGeoFactoryProvider
        {
            private readonly GeometryFactory geometryFactory = new GeometryFactory();
            private readonly CoordinateFactory coordinateFactory = new CoordinateFactory();
            private readonly CoordinateSystemFactory coordinateSystemFactory = new CoordinateSystemFactory();

            public GeometryFactory DefaultGeometryFactory { get { return geometryFactory; } }
            public CoordinateFactory CoordinateFactory { get { return coordinateFactory; } }
            public CoordinateSystemFactory CoordinateSystemFactory { get { return coordinateSystemFactory; } }
        }
    }
}

namespace Gis.Data.Providers.ShapeFile
{
    using NetTopologySuite.IO.Esri;
    using NetTopologySuite.IO.Esri.Shapefiles.Readers;

    /// <summary>Reads every shape of the file with its attributes; a missing file throws.</summary>
    public class ShapeFileProvider
    {
        public ShapeFileProvider(string filename, GeometryFactory geometryFactory, CoordinateSystemFactory coordinateSystemFactory)
        {
            ShapefileReaderOptions options = new ShapefileReaderOptions { Factory = geometryFactory.Factory };
            Features = Shapefile.ReadAllFeatures(filename, options)
                .Select((f, i) => (SandMap.IFeature)new Feature(i, f)).ToList();
        }

        public IList<SandMap.IFeature> Features { get; private set; }

        private class Feature : SandMap.IFeature
        {
            private readonly NetTopologySuite.Features.IFeature feature;

            public Feature(int id, NetTopologySuite.Features.IFeature feature)
            {
                ID = id;
                this.feature = feature;
            }

            public int ID { get; private set; }

            public Nts.Geometry Geometry { get { return feature.Geometry; } }

            public object GetIgnoreCase(string attributeName)
            {
                string name = feature.Attributes.GetNames()
                    .FirstOrDefault(n => string.Equals(n, attributeName, StringComparison.OrdinalIgnoreCase));
                return feature.Attributes[name ?? attributeName];
            }
        }
    }
}

namespace SandMap.Layers
{
    public interface IFeatureLayer
    {
        IEnumerable<IFeature> Features { get; }
    }

    public class FeatureLayer : IFeatureLayer
    {
        public FeatureLayer(ShapeFileProvider provider)
        {
            Features = provider.Features;
        }

        public IEnumerable<IFeature> Features { get; private set; }
    }

    /// <summary>The flag is taken as callers give it; the stand-in has no use for it.</summary>
    public class GeometryLayer : FeatureLayer
    {
        public GeometryLayer(ShapeFileProvider provider, bool handleFeatureDataRequests)
            : base(provider)
        {
        }
    }
}

namespace SandMap.Rendering2D
{
    public struct Point2D
    {
        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }

        public static bool operator ==(Point2D a, Point2D b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Point2D a, Point2D b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Point2D && this == (Point2D)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }
    }
}

namespace SandMap.Tools
{
    public class SnapResult
    {
        public readonly IFeatureLayer layer;
        public readonly int featureID;

        public SnapResult(IFeatureLayer layer, int featureID)
        {
            this.layer = layer;
            this.featureID = featureID;
        }
    }

    public interface IFeatureSnapper
    {
        IEnumerable<SnapResult> SnapPoint(Point2D point, IEnumerable<IFeatureLayer> layers);
        IEnumerable<SnapResult> SnapLineStrip(IEnumerable<Point2D> points, IEnumerable<IFeatureLayer> layers);
    }

    /// <summary>
    /// Reports every feature whose shape the point or the line through the points touches, in
    /// layer and file order. The view is taken as callers give it; the stand-in has no use for it.
    /// </summary>
    public class FeatureSnapper : IFeatureSnapper
    {
        private readonly Nts.GeometryFactory factory;

        public FeatureSnapper(GeometryFactory geometryFactory, object view)
        {
            factory = geometryFactory.Factory;
        }

        public IEnumerable<SnapResult> SnapPoint(Point2D point, IEnumerable<IFeatureLayer> layers)
        {
            return Snap(factory.CreatePoint(new Nts.Coordinate(point.X, point.Y)), layers);
        }

        public IEnumerable<SnapResult> SnapLineStrip(IEnumerable<Point2D> points, IEnumerable<IFeatureLayer> layers)
        {
            return Snap(factory.CreateLineString(points.Select(p => new Nts.Coordinate(p.X, p.Y)).ToArray()), layers);
        }

        private static List<SnapResult> Snap(Nts.Geometry geometry, IEnumerable<IFeatureLayer> layers)
        {
            List<SnapResult> results = new List<SnapResult>();
            foreach (IFeatureLayer layer in layers)
            {
                foreach (IFeature feature in layer.Features)
                {
                    if (feature.Geometry.Intersects(geometry)) results.Add(new SnapResult(layer, feature.ID));
                }
            }
            return results;
        }
    }
}
