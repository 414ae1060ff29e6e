/*
 * Process-wide, writable latitude and longitude kept in static fields, both starting at zero.
 */
namespace PCRDroid.Util
{
    public static class LatitudeLongitude
    {
        public static double Latitude = 0;
        public static double Longitude = 0;
    }
}
