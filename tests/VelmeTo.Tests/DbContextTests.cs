/*
 * Round-trips rows through dbContext against a live MariaDB, checking column mappings, values the
 * database fills in and the login view. Each run tags its rows with a random string, so repeated
 * runs find only their own rows, and the rows are deleted at the end.
 */
using Microsoft.EntityFrameworkCore;
using VelmeTo.shared.Models;
using Xunit;

namespace VelmeTo.Tests
{
    /// <summary>
    /// Runs against the MariaDB that stubs/mariadb.sh starts, with the schema of schema.sql.
    /// </summary>
    public class DbContextTests
    {
        /// <summary>
        /// Each call opens a fresh context, so the second block reads from the database rather than
        /// from entities the first context still tracks.
        /// </summary>
        private static dbContext Open() => new dbContext(new DbContextOptionsBuilder<dbContext>()
            .UseMySql("Server=localhost;Port=3306;Database=velmeto;User=velmeto;Password=velmeto", new MariaDbServerVersion(new Version(10, 11)))
            .Options);

        [Fact]
        public async Task Writes_and_reads_every_mapped_table_and_the_login_view()
        {
            // The first 12 of the GUID's 32 hex digits serve as the tag.
            var tag = Guid.NewGuid().ToString("N")[..12];
            using (var db = Open())
            {
                var question = new Inspectionquestions { Question = "Q " + tag, Sortno = 9 };
                var user = new Userdetails { Email = tag + "@test", Password = "hash", Fullname = "T " + tag };
                db.AddRange(question, user, new Configs { Accountname = tag });
                // The first save assigns the question its generated id. The inspection is saved
                // before its answer, because the answer needs both the inspection id and the
                // question id.
                await db.SaveChangesAsync();
                var inspection = new Inspections { Regno = tag, Dateinspection = new DateOnly(2026, 12, 14), Fuel2 = 1, Latitude = 51.5 };
                db.Inspections.Add(inspection);
                await db.SaveChangesAsync();
                db.Inspectionanswers.Add(new Inspectionanswers { Inspectionid = inspection.Id, Questionid = question.Id, Isyes = 1 });
                await db.SaveChangesAsync();
            }

            using (var db = Open())
            {
                var inspection = await db.Inspections.SingleAsync(i => i.Regno == tag);
                Assert.Equal(new DateOnly(2026, 12, 14), inspection.Dateinspection);
                // Fuel0 was never set, yet it reads back as 0, so that value comes from the
                // database side.
                Assert.Equal((1, 0, 51.5), (inspection.Fuel2!.Value, inspection.Fuel0!.Value, inspection.Latitude!.Value));
                var answer = await db.Inspectionanswers.SingleAsync(a => a.Inspectionid == inspection.Id);
                Assert.Equal((sbyte)1, answer.Isyes);
                var question = await db.Inspectionquestions.SingleAsync(q => q.Id == answer.Questionid);
                // Configsid was never set either, and it reads back as 1.
                Assert.Equal(("Q " + tag, 1), (question.Question, question.Configsid!.Value));
                // Backcolor was not set, so this value also comes from the database side.
                Assert.Equal(-10987430, (await db.Configs.SingleAsync(c => c.Accountname == tag)).Backcolor);
                // The new user appears in the login view with the same id and password, and with
                // role user.
                var login = await db.VApilogins.SingleAsync(l => l.Email == tag + "@test");
                var user = await db.Userdetails.SingleAsync(u => u.Email == tag + "@test");
                Assert.Equal((user.Id, "hash", "user"), (login.Userdetailid, login.Password, login.Role));

                // Leaves the database as the API stand-in seeds it.
                db.RemoveRange(answer, inspection, question, user, await db.Configs.SingleAsync(c => c.Accountname == tag));
                await db.SaveChangesAsync();
            }
        }
    }
}
