// Stand-in of Google Maps for this project: android.gms.maps's MapView and GoogleMap. There is no
// map to draw: the map keeps its type, camera and markers, and is handed to GetMapAsync's callback
// at once.
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android.Gms.Maps
{
    public class MapView : FrameLayout
    {
        readonly GoogleMap map = new GoogleMap();

        public MapView(Context context) : base(context)
        {
        }

        public MapView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The options, lite mode included, are ignored.
        /// </summary>
        public MapView(Context context, GoogleMapOptions options) : base(context)
        {
        }

        public void GetMapAsync(IOnMapReadyCallback callback) => callback.OnMapReady(map);

        public void OnCreate(Bundle savedInstanceState)
        {
        }

        public void OnStart()
        {
        }

        public void OnResume()
        {
        }

        public void OnPause()
        {
        }

        public void OnStop()
        {
        }

        public void OnDestroy()
        {
        }

        public void OnLowMemory()
        {
        }

        public void OnSaveInstanceState(Bundle outState)
        {
        }
    }

    public interface IOnMapReadyCallback : Android.Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public sealed class GoogleMapOptions : Java.Lang.Object
    {
        public bool LiteMode { get; private set; }

        public GoogleMapOptions InvokeLiteMode(bool enabled)
        {
            LiteMode = enabled;
            return this;
        }
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNone = 0;
        public const int MapTypeNormal = 1;
        public const int MapTypeSatellite = 2;
        public const int MapTypeTerrain = 3;
        public const int MapTypeHybrid = 4;

        readonly List<Marker> markers = new();

        public int MapType { get; set; } = MapTypeNormal;

        public UiSettings UiSettings { get; } = new UiSettings();

        public CameraUpdate Camera { get; private set; }

        public IList<Marker> Markers => markers.ToList();

        public Marker AddMarker(MarkerOptions options)
        {
            // Only the position is kept; the options' title and icon never reach the marker,
            // unlike the Maps library's Marker.
            var marker = new Marker(options.Position);
            markers.Add(marker);
            return marker;
        }

        public void MoveCamera(CameraUpdate update) => Camera = update;

        /// <summary>
        /// Moves at once with no animation, the same as MoveCamera.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => Camera = update;

        public void Clear() => markers.Clear();
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        public bool MapToolbarEnabled { get; set; } = true;

        public bool ZoomControlsEnabled { get; set; }

        public bool ScrollGesturesEnabled { get; set; } = true;
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }

        public float Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);

        /// <summary>
        /// Records zoom 0; the Maps library's newLatLng keeps the current zoom.
        /// </summary>
        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate(latLng, 0);
    }
}
