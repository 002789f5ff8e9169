// Stand-in for the Darnton.Blazor.DeviceInterop package: the browser's own geolocation, as plain data.
export function getCurrentPosition() {
    return new Promise((resolve, reject) => navigator.geolocation.getCurrentPosition(
        p => resolve({ coords: { latitude: p.coords.latitude, longitude: p.coords.longitude } }),
        e => reject(new Error(e.message)),
        { timeout: 10000 }));
}
