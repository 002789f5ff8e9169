/*
 * Checks DataService against the fake API. Calls must carry the stored token as the bearer, and
 * JSON bodies are read into entities. A 204 gives default values, and only a 401 clears the stored
 * token. Failures become browser alerts, except in GetEntities, which throws.
 */
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using VelmeTo.mobile.Services;
using VelmeTo.shared.Models;
using Xunit;

namespace VelmeTo.Tests
{
    public class DataServiceTests
    {
        [Fact]
        public async Task Calls_carry_the_stored_token_and_read_the_body()
        {
            await using var ctx = new ClientContext();
            ctx.SignIn();
            // One handler serves both calls: a GET gets a one-question list, and anything else
            // gets a saved inspection with id 41.
            ctx.Api = r => r.Method == HttpMethod.Get
                ? ClientContext.Json(new[] { new Inspectionquestions { Id = 3, Question = "Lights?" } })
                : ClientContext.Json(new Inspections { Id = 41, Regno = "AB12CDE" });
            var data = ctx.Services.GetRequiredService<DataService>();
            // The expected header value is whatever IAccountService reads back from the seeded
            // storage.
            var token = await ctx.Services.GetRequiredService<IAccountService>().GetToken();

            // Only the path is checked afterwards, because Requests keeps AbsolutePath and drops
            // the query.
            var questions = await data.GetEntities<Inspectionquestions>("/vehicle/questions", "?all=1");
            // The path has no leading slash, yet it resolves against the base address to the same
            // /vehicle/inspection.
            var saved = await data.PostEntityAsync<Inspections, Inspections>("vehicle/inspection", new Inspections { Regno = "AB12CDE" });

            Assert.Equal("Lights?", questions!.Single().Question);
            Assert.Equal(41, saved!.Id);
            Assert.All(ctx.Requests, r => Assert.Equal(token, r.Auth));
            Assert.Equal(new[] { "GET /vehicle/questions", "POST /vehicle/inspection" }, ctx.Requests.Select(r => r.Call));
        }

        [Fact]
        public async Task A_401_signs_out_and_a_204_gives_nothing()
        {
            await using var ctx = new ClientContext();
            ctx.SignIn();
            // The handler captures status, so changing it below changes every later response.
            var status = HttpStatusCode.NoContent;
            ctx.Api = _ => new HttpResponseMessage(status);
            var data = ctx.Services.GetRequiredService<DataService>();

            Assert.Null(await data.GetEntities<Inspectionquestions>("/vehicle/questions"));
            // A 204 gives the type's default: null for a list, 0 for an int and false for the
            // vehicle-check flag.
            Assert.Equal(0, await data.GetEntity<int>("/count"));
            Assert.False(await data.GetContactIsVehicleCheck(7));
            // None of the 204 answers touched storage.
            Assert.Empty(ctx.JSInterop.Invocations["localStorage.removeItem"]);

            // From here on every answer is 401, so the post returns null and the token key is
            // removed.
            status = HttpStatusCode.Unauthorized;
            Assert.Null(await data.PostEntityAsync<Inspections, Inspections>("vehicle/inspection", new Inspections()));
            Assert.True(ctx.Removed("token"));
        }

        [Fact]
        public async Task Failures_are_alerted_not_thrown()
        {
            await using var ctx = new ClientContext();
            // Paths under /guard get a 404, and every other call fails as if the network were
            // down.
            ctx.Api = r => r.RequestUri!.AbsolutePath.StartsWith("/guard")
                ? new HttpResponseMessage(HttpStatusCode.NotFound)
                : throw new HttpRequestException("down");
            var data = ctx.Services.GetRequiredService<DataService>();

            Assert.False(await data.GetContactIsVehicleCheck(7));
            Assert.Null(await data.PostEntityAsync<Inspections, Inspections>("vehicle/inspection", new Inspections()));
            // GetEntities adds no alert, since only two alerts are expected.
            await Assert.ThrowsAsync<Exception>(() => data.GetEntities<Inspectionquestions>("/vehicle/questions"));
            // The alerts come in call order: the not-found alert from the guard check, then the
            // exception alert from the post.
            Assert.Equal(new[] { "Warning! VelmeTo API Endpoint not found", "Warning! Save entity Update Exception down" },
                ctx.JSInterop.Invocations["alert"].Select(i => i.Arguments[0]));
        }
    }
}
