// Stand-in for the Darnton.Blazor.DeviceInterop package: asks the browser for its position
// through navigator.geolocation (wwwroot/geolocation.js). Only the members the app calls.
using Microsoft.JSInterop;

namespace Darnton.Blazor.DeviceInterop.Geolocation
{
    public class GeolocationService
    {
        private readonly IJSRuntime _jsRuntime;

        public GeolocationService(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        /// <summary>
        /// A refused or failed request throws a JSException carrying the browser's message.
        /// </summary>
        public async Task<GeolocationResult> GetCurrentPosition()
        {
            await using var module = await _jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/Darnton.Blazor.DeviceInterop/geolocation.js");
            return new GeolocationResult { Position = await module.InvokeAsync<GeolocationPosition>("getCurrentPosition") };
        }
    }

    public class GeolocationResult
    {
        public GeolocationPosition? Position { get; set; }
    }

    public class GeolocationPosition
    {
        public GeolocationCoordinates Coords { get; set; } = new GeolocationCoordinates();
    }

    public class GeolocationCoordinates
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
