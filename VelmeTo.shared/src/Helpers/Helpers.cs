using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace VelmeTo.shared.Helpers;

/// <summary>
/// Read accepts any token GetDateTime parses, including a time part, and drops the time. Write
/// emits "O", which for a DateOnly is yyyy-MM-dd.
/// </summary>
public sealed class DateOnlyJsonConverter : System.Text.Json.Serialization.JsonConverter<DateOnly>
{
    public override DateOnly Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => DateOnly.FromDateTime(reader.GetDateTime());
 
    public override void Write(Utf8JsonWriter writer, DateOnly value, JsonSerializerOptions options)
        => writer.WriteStringValue(value.ToString("O"));
}

public class Helpers
{
    /// <summary>
    /// Returns 128 lowercase hex characters, two per hash byte. A null argument makes GetBytes
    /// throw.
    /// </summary>
    public static string CreateSHA512(string strData)
    {
       var message = Encoding.UTF8.GetBytes(strData);
       using (var alg = SHA512.Create())
       {
                   var hashValue = alg.ComputeHash(message);
                   return hashValue.Aggregate("", (current, x) => current + $"{x:x2}");
       }
    }
}

public class JwtParser
{
    public static IEnumerable<Claim> ParseClaimsFromJwt(string jwt) //extracts the claims from the jwt - usually to populate AuthenticationState e.g. the user role for authorization policies
    {
        var claims = new List<Claim>();
        // Takes the middle (payload) segment. A token with no '.' throws IndexOutOfRangeException.
        var payload = jwt.Split('.')[1];
        var jsonBytes = ParseBase64WithoutPadding(payload);
        var keyValuePairs = JsonSerializer.Deserialize<Dictionary<string, object>>(jsonBytes);
        // Every payload entry becomes a claim, with its value as raw text.
        claims.AddRange(keyValuePairs.Select(kvp => new Claim(kvp.Key, kvp.Value.ToString())));

        keyValuePairs.TryGetValue("role", out object roles);

        if (roles != null)
        {
            if (!roles.ToString().Trim().StartsWith("["))
            {
                claims.Add(new Claim(ClaimTypes.Role, roles.ToString()));
            }

            keyValuePairs.Remove(ClaimTypes.Role);
        }

        return claims;
    }

    private static byte[] ParseBase64WithoutPadding(string base64)
    {
        // Maps the URL-safe '-' and '_' back to '+' and '/', and restores stripped padding, so a
        // length of 6 becomes 8 with "==". A length of 1 mod 4 gets no padding, and
        // FromBase64String throws.
        base64 = base64.Replace('-', '+').Replace('_', '/');
        switch (base64.Length % 4)
        {
            case 2: base64 += "=="; break;
            case 3: base64 += "="; break;
        }
        return Convert.FromBase64String(base64);
    }
}
