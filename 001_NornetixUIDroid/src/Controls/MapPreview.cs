/*
 * Shows a static lite-mode Google map centered on a geocoded address, and keeps it hidden until a
 * location is found. The map view is created in the constructor, and the map itself arrives
 * asynchronously through OnMapReady. SetAddress can come before or after that, and SetLocation
 * runs from both, so whichever comes second does the work. Geocoding is awaited, and a result for
 * an address replaced in the meantime is dropped.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls
{
    public class MapPreview : FrameLayout, IOnMapReadyCallback
    {
        private MapView mapView;
        private GoogleMap map;
        private Geocoder geocoder;

        private MarkerOptions marker;

        private string address;

        public MapPreview(Context context) : base(context)
        {
            Initialize(context, null);
        }

        public MapPreview(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        private void Initialize(Context context, IAttributeSet attrs)
        {
            GoogleMapOptions options = new GoogleMapOptions();
            // Lite mode renders a static, non-interactive image of the map.
            options.InvokeLiteMode(true);

            mapView = new MapView(context, options);

            mapView.Visibility = Android.Views.ViewStates.Invisible;
            AddView(mapView, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
            // The map view has to receive OnCreate before its map is requested; null means there
            // is no saved state.
            mapView.OnCreate(null);
            mapView.GetMapAsync(this);
        }

        public void SetAddress(string address)
        {
            // Clearing first hides the previous location while the new lookup runs, so a stale
            // marker is never shown under a new address.
            Clear();
            this.address = address;
            SetLocation();
        }

        public void Clear()
        {
            address = null;
            mapView.Visibility = Android.Views.ViewStates.Invisible;
            
            if (map != null)
            {
                map.Clear();
                // MapTypeNone draws no tiles, which leaves a blank map.
                map.MapType = GoogleMap.MapTypeNone;
            }
        }

        async void SetLocation()
        {
            // Each guard returns silently. A null map here means OnMapReady will call this again
            // later with the stored address.
            if (string.IsNullOrEmpty(address))
            {
                return;
            }

            if (map == null)
            {
                return;
            }

            // When the device has no geocoding backend, the map simply stays hidden.
            if (!Geocoder.IsPresent)
            {
                return;
            }
            
            if (geocoder == null)
            {
                geocoder = new Geocoder(Context);
            }

            // The address is captured before the await so it can be compared once the lookup
            // finishes.
            string query = address;
            IList<Android.Locations.Address> result = null;

            try
            {
                // At most one match is requested. An IOException leaves result null, so the map
                // stays hidden.
                result = await geocoder.GetFromLocationNameAsync(query, 1);
            }
            catch (Java.IO.IOException)
            {
            }

            if (query != address)
            {
                return; // Query was changed during asynchronous operation - treat response as obsolete
            }

            if (result?.Count > 0)
            {
                var location = result[0];
                var pos = new LatLng(location.Latitude, location.Longitude);

                // The marker options are built once and reused; only their position changes on
                // later lookups.
                if (marker == null)
                {
                    marker = new MarkerOptions().SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_ico));
                }

                marker.SetPosition(pos);

                // The camera is centered on the match at zoom level 16 before the view is made
                // visible.
                map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(pos, 16));

                map.AddMarker(marker);
                map.MapType = GoogleMap.MapTypeNormal;
                mapView.Visibility = Android.Views.ViewStates.Visible;
            }
        }

        /// <summary>
        /// Stores the map, turns off the map toolbar and keeps the map blank, then retries any
        /// address set before the map was ready.
        /// </summary>
        void IOnMapReadyCallback.OnMapReady(GoogleMap googleMap)
        {
            map = googleMap;
            map.UiSettings.MapToolbarEnabled = false;
            map.MapType = GoogleMap.MapTypeNone;
            SetLocation();
        }
    }
}
