/*
 * Bundles the outcome of a token request: success flag, message, bearer and refresh tokens, email,
 * and several ids.
 */
namespace VelmeTo.shared
{
    public class TokenModel
    {
        public string refreshToken { get; set; }
        public int userdetailid { get; set; }
        public int contactid { get; set; }
        /// <summary>
        /// Only configsid and clientportaluserid are nullable; the other two ids read as zero when
        /// unset.
        /// </summary>
        public int? configsid { get; set; }
        public int? clientportaluserid { get; set; }
        public string message { get; set; }
        public string email { get; set; }
        public string jwtBearer { get; set; }
        public bool success { get; set; }
        public TokenModel() { }
    }
}
