/*
 * Pins the behaviour of the shared helpers: level and colour lookups, the founder and renewal
 * rules, placeholder filling, the two hash helpers, JWT claim parsing and the DateOnly JSON
 * converter. Jwt builds test tokens that only a payload reader can use, with a fixed header and a
 * literal signature around the payload.
 */
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using VelmeTo.shared;
using VelmeTo.shared.Helpers;
using Xunit;

namespace VelmeTo.Tests
{
    public class SharedHelpersTests
    {
        /// <summary>
        /// The payload is plain base64 with the trailing padding stripped; any '+' or '/' stays as
        /// it is, which the base64url case below changes by hand.
        /// </summary>
        public static string Jwt(string payloadJson) =>
            "e30." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payloadJson)).TrimEnd('=') + ".sig";

        [Fact]
        public void GetLevel_puts_each_edge_in_its_level_and_null_in_5()
        {
            // The two arrays pair up by index. For example, 20 gives 2 and 21 gives 3, and 70
            // gives 4 while 71 gives 5; below 0 gives 0 and null gives 5.
            int?[] severities = { -1, 0, 1, 20, 21, 41, 42, 70, 71, null };
            int[] levels = { 0, 1, 2, 2, 3, 3, 4, 4, 5, 5 };
            Assert.Equal(levels, severities.Select(s => Utils.GetLevel(s, false)));
        }

        [Fact]
        public void Colour_maps_differ_at_level_1_and_give_nothing_outside_1_to_5()
        {
            // Level 1 is green for plain levels but white for samples. Levels outside 1 to 5 get
            // an empty style, and stock 0 is salmon while null stock gets no style.
            Assert.Equal("background-color:green; color:white;", Utils.GetColorForLevel(1));
            Assert.Equal("background-color:white; color:black;", Utils.GetColorForSampleLevel(1));
            Assert.Equal("background-color:red; color:white;", Utils.GetColorForSampleLevel(5));
            Assert.Equal("color:magenta;", Utils.GetColorForVial(4));
            Assert.Equal("", Utils.GetColorForLevel(0));
            Assert.Equal("", Utils.GetColorForVial(6));
            Assert.Equal("background-color:salmon", Utils.GetColorForStock(0));
            Assert.Equal("", Utils.GetColorForStock(null));
        }

        [Fact]
        public void Founder_is_a_join_strictly_before_the_cutoff()
        {
            // Only a date before the cutoff counts, so the cutoff itself fails. Null and
            // unparsable text give false rather than throwing.
            var cutoff = Utils.GetFounderMemberCuttoff();
            Assert.True(Utils.isFounder(cutoff.AddSeconds(-1)));
            Assert.False(Utils.isFounder(cutoff));
            Assert.False(Utils.isFounder(null!));
            Assert.False(Utils.isFounder("not a date"));
        }

        [Fact]
        public void Renewal_colours_are_red_when_expired_amber_to_100_days_and_green_after()
        {
            // The boundaries are below 0 for red, 0 through 100 for amber, and above 100 or null
            // for green.
            Assert.Equal("highlight-item-red", Utils.GetColorForMembershipRenewalDays(-1));
            Assert.Equal("highlight-item-amber", Utils.GetColorForMembershipRenewalDays(0));
            Assert.Equal("highlight-item-amber", Utils.GetColorForMembershipRenewalDays(100));
            Assert.Equal("highlight-item-green", Utils.GetColorForMembershipRenewalDays(101));
            Assert.Equal("highlight-item-green", Utils.GetColorForMembershipRenewalDays(null));
        }

        [Fact]
        public void Sms_preview_breaks_lines_and_fills_every_placeholder()
        {
            // ReplaceCmds takes only the template, so every placeholder is filled from built-in
            // sample values, and a newline becomes <br>.
            Assert.Equal("Hi Ken,<br>Bruce of Greatest Hits Radio (Ken Bruce)",
                Utils.ReplaceCmds("Hi #first#,\n#last# of #company# (#full#)"));
        }

        [Fact]
        public void Salted_hash_hashes_data_then_salt()
        {
            // The expected value hashes "datasalt" and formats it with BitConverter, which gives
            // upper-case hex pairs joined by hyphens.
            var expected = BitConverter.ToString(SHA256.HashData(Encoding.UTF8.GetBytes("datasalt")));
            Assert.Equal(expected, Utils.StringToHash("data", "salt", SHA256.Create()));
        }

        [Fact]
        public void CreateSHA512_gives_lowercase_hex()
        {
            // The expected value is 128 lower-case hex digits with no separators, unlike the
            // hyphenated upper-case form above.
            Assert.Equal("ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f",
                Helpers.CreateSHA512("abc"));
        }

        [Fact]
        public void Jwt_claims_take_a_single_role_restore_padding_and_read_base64url()
        {
            // Payload lengths of 2 and 3 mod 4 need "==" and "=" back.
            var claims = JwtParser.ParseClaimsFromJwt(Jwt("{\"email\":\"a@b.c\",\"role\":\"admin\"}")).ToList();
            Assert.Contains(claims, c => c.Type == "email" && c.Value == "a@b.c");
            Assert.Contains(claims, c => c.Type == ClaimTypes.Role && c.Value == "admin");

            // A role given as a JSON array yields no role claim at all, while a number becomes a
            // claim holding its text.
            var listed = JwtParser.ParseClaimsFromJwt(Jwt("{\"role\":[\"a\",\"b\"],\"n\":12}")).ToList();
            Assert.DoesNotContain(listed, c => c.Type == ClaimTypes.Role);
            Assert.Contains(listed, c => c.Type == "n" && c.Value == "12");

            // Tokens are base64url: this payload holds a '_' where base64 has a '/'.
            var urlSafe = JwtParser.ParseClaimsFromJwt(Jwt("{\"email\":\"chloé@velmeto.test\"}").Replace('/', '_'));
            Assert.Contains(urlSafe, c => c.Type == "email" && c.Value == "chloé@velmeto.test");
        }

        [Fact]
        public void DateOnly_converter_drops_the_time_and_writes_iso_dates()
        {
            var options = new JsonSerializerOptions();
            options.Converters.Add(new DateOnlyJsonConverter());
            // Reading keeps only the date part of a date-time string, and writing gives a
            // year-month-day date with no time.
            Assert.Equal(new DateOnly(2024, 5, 6), JsonSerializer.Deserialize<DateOnly>("\"2024-05-06T13:45:00\"", options));
            Assert.Equal("\"2024-05-06\"", JsonSerializer.Serialize(new DateOnly(2024, 5, 6), options));
        }
    }
}
