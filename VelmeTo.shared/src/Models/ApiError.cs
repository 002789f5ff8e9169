/*
 * Carries an error message and a detail text as a plain data object.
 */
namespace VelmeTo.shared.Models
{
    public class ApiError
    {
        public string Message { get; set; }
        public string Detail { get; set; }
    }
}
