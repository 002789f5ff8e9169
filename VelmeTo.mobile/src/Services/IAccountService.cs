/*
 * Account operations the mobile app uses: login yielding a token model or null, access checks by
 * email, and logout.
 */
using System.Threading.Tasks;
using VelmeTo.shared;
using VelmeTo.shared.Models;

namespace VelmeTo.mobile.Services
{
    public interface IAccountService
    {
        Task<TokenModel?> LoginAsync(LoginModel model);
        Task<bool> UserHasAccessAsync(string email);
        Task<bool> LogoutAsync();
        Task<string> GetToken();
        Task<int> GetUserDetailID();
    }
}
