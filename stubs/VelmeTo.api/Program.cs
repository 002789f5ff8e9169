// Stand-in for the VelmeTo API, which is not part of this project: the endpoints the mobile app
// calls, over the shared dbContext on MariaDB (stubs/mariadb.sh), with JWTs signed from
// TokenSettings and photos stored as files in ImageFolder.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using VelmeTo.shared;
using VelmeTo.shared.Helpers;
using VelmeTo.shared.Models;

var builder = WebApplication.CreateBuilder(args);
var tokenSettings = builder.Configuration.GetSection("TokenSettings").Get<TokenSettings>()!;
var signingKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(tokenSettings.Key!));
var imageFolder = Path.Combine(builder.Environment.ContentRootPath, builder.Configuration["ImageFolder"]!);

builder.Services.AddDbContext<dbContext>(options => options.UseMySql(
    builder.Configuration.GetConnectionString("VelmeTo"), new MariaDbServerVersion(new Version(10, 11))));
builder.Services.AddCors();
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidIssuer = tokenSettings.Issuer,
        ValidAudience = tokenSettings.Audience,
        IssuerSigningKey = signingKey
    });
builder.Services.AddAuthorization();

var app = builder.Build();
app.UseCors(policy => policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod());
app.UseAuthentication();
app.UseAuthorization();

using (var scope = app.Services.CreateScope())
{
    var db = scope.ServiceProvider.GetRequiredService<dbContext>();
    if (!db.Userdetails.Any())
    {
        var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "seed.json")))!;
        foreach (var user in seed.Users)
            user.Password = Helpers.CreateSHA512(user.Password!);
        db.Userdetails.AddRange(seed.Users);
        db.Inspectionquestions.AddRange(seed.Questions);
        db.SaveChanges();
    }
}

app.MapPost("/auth/login", async (LoginModel model, dbContext db) =>
{
    var password = Helpers.CreateSHA512(model.Password ?? "");
    var login = await db.VApilogins.FirstOrDefaultAsync(l => l.Email == model.Email && l.Password == password);
    if (login == null)
        return new TokenModel { success = false, message = "The e-mail or password is incorrect" };

    var user = (await db.Userdetails.FindAsync(login.Userdetailid))!;
    user.Refreshtoken = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
    await db.SaveChangesAsync();
    var jwt = new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
    {
        Issuer = tokenSettings.Issuer,
        Audience = tokenSettings.Audience,
        Expires = DateTime.UtcNow.AddHours(12),
        Claims = new Dictionary<string, object>
        {
            ["email"] = login.Email!,
            ["role"] = login.Role ?? "user",
            ["userdetailid"] = login.Userdetailid
        },
        SigningCredentials = new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256)
    });
    return new TokenModel
    {
        success = true,
        jwtBearer = jwt,
        refreshToken = user.Refreshtoken,
        userdetailid = login.Userdetailid,
        contactid = login.Userdetailid,
        configsid = user.Configsid,
        email = login.Email!
    };
});

app.MapPost("/auth/access", async ([FromBody] string email, dbContext db) =>
    await db.Userdetails.AnyAsync(u => u.Email == email && u.Timedeleted == null && (u.Isdisabled ?? 0) == 0));

var api = app.MapGroup("").RequireAuthorization();

api.MapGet("/vehicle/questions", async (dbContext db) =>
    await db.Inspectionquestions.Where(q => q.Timedeleted == null).OrderBy(q => q.Sortno).ToListAsync());

api.MapPost("/vehicle/inspection", async (Inspections inspection, dbContext db) =>
{
    db.Inspections.Add(inspection);
    await db.SaveChangesAsync();
    return inspection;
});

api.MapPost("/vehicle/inspection/answer", async (Inspectionanswers answer, dbContext db) =>
{
    db.Inspectionanswers.Add(answer);
    await db.SaveChangesAsync();
    return answer;
});

api.MapPost("/vehicle/image/{inspectionid}/{picno}", async (int inspectionid, int picno, [FromBody] string image) =>
{
    Directory.CreateDirectory(imageFolder);
    await File.WriteAllBytesAsync(Path.Combine(imageFolder, $"{inspectionid}_{picno}.jpg"), Convert.FromBase64String(image));
    return Results.NoContent();
});

api.MapGet("/guard/contactvehiclecheck/{contactid}", async (int contactid, dbContext db) =>
{
    var today = DateOnly.FromDateTime(DateTime.Now);
    return !await db.Inspections.AnyAsync(i => i.Contactid == contactid && i.Inspectiontype == 22 && i.Dateinspection == today);
});

app.Run();

record Seed(List<Userdetails> Users, List<Inspectionquestions> Questions);
