/*
 * Supplies the current auth token; UserComponent treats null or empty as logged out.
 */
using System.Threading.Tasks;

namespace VelmeTo.mobile.Services
{
    public interface ITokenManagerService
    {
        Task<string> GetTokenAsync();
    }
}
