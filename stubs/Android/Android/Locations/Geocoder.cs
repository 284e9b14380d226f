// Stand-in of Android for this project: android.location.Geocoder; the stand-in has no geocoding
// service (IsPresent is false) and finds no address.
using Android.Content;

namespace Android.Locations
{
    public sealed class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context)
        {
        }

        public static bool IsPresent => false;

        public Task<IList<Address>> GetFromLocationNameAsync(string locationName, int maxResults) => Task.FromResult<IList<Address>>(new List<Address>());

        public IList<Address> GetFromLocationName(string locationName, int maxResults) => new List<Address>();
    }

    public sealed class Address : Java.Lang.Object
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
