// Stand-in for the GIS library's GeoAPI types: only what AdministrativeInfoQuery calls, with the
// geometry work handed on to NetTopologySuite.
using System.Collections.Generic;
using System.Linq;
using GeoAPI.Coordinates;
using Nts = NetTopologySuite.Geometries;

namespace GeoAPI.Coordinates
{
    public interface ICoordinate
    {
        double X { get; }
        double Y { get; }
    }

    public interface ICoordinateSequence
    {
        Nts.CoordinateSequence Sequence { get; }
    }

    public class CoordinateFactory
    {
        public ICoordinate Create(double x, double y)
        {
            return new Coordinate2D(x, y);
        }

        private class Coordinate2D : ICoordinate
        {
            public Coordinate2D(double x, double y) { X = x; Y = y; }
            public double X { get; private set; }
            public double Y { get; private set; }
        }
    }

    public class CoordinateSequenceFactory
    {
        private readonly Nts.GeometryFactory factory;

        public CoordinateSequenceFactory(Nts.GeometryFactory factory)
        {
            this.factory = factory;
        }

        public ICoordinateSequence Create(IEnumerable<ICoordinate> coordinates)
        {
            Nts.Coordinate[] points = coordinates.Select(c => new Nts.Coordinate(c.X, c.Y)).ToArray();
            return new CoordinateSequence(factory.CoordinateSequenceFactory.Create(points));
        }

        private class CoordinateSequence : ICoordinateSequence
        {
            public CoordinateSequence(Nts.CoordinateSequence sequence) { Sequence = sequence; }
            public Nts.CoordinateSequence Sequence { get; private set; }
        }
    }
}

namespace GeoAPI.Geometries
{
    public interface IGeometry
    {
        Nts.Geometry Geometry { get; }
        bool Intersects(IGeometry other);
    }

    public interface ILinearRing : IGeometry { }

    public interface IPolygon : IGeometry { }

    public interface IPoint : IGeometry { }

    /// <summary>
    /// Builds geometries through NetTopologySuite. A ring is passed on as given, so one whose
    /// first and last points differ is refused there.
    /// </summary>
    public class GeometryFactory
    {
        public GeometryFactory()
        {
            Factory = new Nts.GeometryFactory();
            CoordinateSequenceFactory = new CoordinateSequenceFactory(Factory);
        }

        public Nts.GeometryFactory Factory { get; private set; }

        public CoordinateSequenceFactory CoordinateSequenceFactory { get; private set; }

        public ILinearRing CreateLinearRing(ICoordinateSequence coordinates)
        {
            return new Shape(Factory.CreateLinearRing(coordinates.Sequence));
        }

        public IPolygon CreatePolygon(ILinearRing shell)
        {
            return new Shape(Factory.CreatePolygon((Nts.LinearRing)shell.Geometry));
        }

        public IPoint CreatePoint2D(double x, double y)
        {
            return new Shape(Factory.CreatePoint(new Nts.Coordinate(x, y)));
        }

        private class Shape : ILinearRing, IPolygon, IPoint
        {
            public Shape(Nts.Geometry geometry) { Geometry = geometry; }

            public Nts.Geometry Geometry { get; private set; }

            public bool Intersects(IGeometry other)
            {
                return Geometry.Intersects(other.Geometry);
            }
        }
    }
}
