/*
 * A longitude and latitude pair. The two-argument constructor takes longitude first, so the
 * argument order matters.
 */
namespace Obvono.TransModel
{
    public class Location2D
    {
        public Location2D()
        {

        }
        public Location2D(double longitude, double latitude)
        {
            this.Longitude = longitude;
            this.Latitude = latitude;
        }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
    }
}
