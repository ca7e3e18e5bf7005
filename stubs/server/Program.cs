// Stand-in for the game's PHP web service (player names and push ids, invitations, high scores):
// a small ASP.NET Core app on the framework's own server, its data in memory. It routes by the
// file name whatever the folder, and computes every answer from what it holds.
//   dotnet run --project stubs/server -- --urls http://127.0.0.1:5080
// SECRET_KEY: the secret of the score hash (by default the value the scripts carry).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class GameServer
{
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        var service = new GameService(Environment.GetEnvironmentVariable("SECRET_KEY") ?? "YOUR_SECRET_KEY");
        app.Map("{**path}", service.Handle);
        return app;
    }
}

public class GameService
{
    readonly string secret;
    readonly List<(string id, string name)> users = new List<(string, string)>();
    readonly List<(string userid, string author, string password)> invitations = new List<(string, string, string)>();
    readonly List<(string name, int score, string date)> scores = new List<(string, int, string)>();

    public GameService(string secret) { this.secret = secret; }

    public async Task Handle(HttpContext context)
    {
        var form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : null;
        await Answer(context.Request, form).ExecuteAsync(context);
    }

    IResult Answer(HttpRequest request, IFormCollection form)
    {
        string Field(string key) => form != null && form.ContainsKey(key) ? form[key].ToString() : request.Query[key].ToString();
        lock (this)
            switch (Path.GetFileName(request.Path.Value))
            {
                case "adduser.php": return Results.Text(AddUser(Field("userid"), Field("username")));
                case "getusers.php":
                    string name = Field("name");
                    return Results.Text(string.Concat(users.Where(u => name == "all" || u.name.Contains(name)).Select(u => u.name + ";" + u.id + ",")));
                case "createnotification.php":
                    invitations.Add((Field("userid"), Field("author"), Field("password_game")));
                    return Results.Text("created");
                case "getallnotification.php":
                    string userid = Field("userid");
                    return Results.Text(string.Concat(invitations.Where(i => i.userid == userid).Select(i => NameOf(i.author) + "," + i.password + ";")));
                case "deletenotification.php":
                    string author = Field("author"), password = Field("password_game");
                    int removed = invitations.RemoveAll(i => i.password == password && (i.author == author || NameOf(i.author) == author));
                    return Results.Text(removed > 0 ? "deleted" : "not_found");
                case "addscore.php": return AddScore(Field("name"), Field("score"), Field("hash"), Field("date"));
                case "display.php":
                    return Results.Text(string.Concat(scores.OrderByDescending(s => s.score).Select(s => s.name + " " + s.score + " " + s.date + "\n")));
                default: return Results.NotFound();
            }
    }

    string NameOf(string id) => users.Where(u => u.id == id).Select(u => u.name).DefaultIfEmpty(id).First();

    string AddUser(string id, string name)
    {
        if (users.Any(u => u.name == name && u.id != id)) return "user_exist";
        int index = users.FindIndex(u => u.id == id);
        if (index >= 0) { users[index] = (id, name); return "updated"; }
        users.Add((id, name));
        return "new_user";
    }

    IResult AddScore(string name, string score, string hash, string date)
    {
        var md5 = MD5.HashData(Encoding.UTF8.GetBytes(name + score + secret));
        if (!int.TryParse(score, out int points) || Convert.ToHexString(md5).ToLowerInvariant() != hash)
            return Results.Text("wrong hash", statusCode: 403);
        scores.Add((name, points, date));
        return Results.Text("stored");
    }
}
