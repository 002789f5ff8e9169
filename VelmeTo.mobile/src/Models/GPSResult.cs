/*
 * Carries the outcome of a location lookup: a success flag and a bad-GPS flag, coordinates that
 * default to zero, and an exception message that defaults to empty.
 */
using Darnton.Blazor.DeviceInterop.Geolocation;
using VelmeTo.mobile.Models;
using Microsoft.JSInterop;

namespace VelmeTo.mobile.Models
{
    public class GPSResult
    {
        public bool isSuccess { get; set; } = false;
        public bool isBadGPS { get; set; }
        public double longitude { get; set; } = 0;
        public double latitude { get; set; } = 0;

        public string exception { get; set; } = "";
    }
}
