/*
 * Plain property holders: LoginModel for email and password input, TokenSettings for issuer,
 * audience and key.
 */
namespace VelmeTo.shared.Models;

public class LoginModel
{
   public string? Email { get; set; }  
   public string? Password { get; set; }
}

public class TokenSettings {
   public string? Issuer { get; set; }
   public string? Audience { get; set; }
   public string? Key { get; set; }
}
