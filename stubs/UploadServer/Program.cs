// Stand-in for the receiving server that HttpRequestHelper uploads to, which is another program
// not to be had here. It stores the posted form field "file" as <root>/<repertory>/<file name>
// and answers 200. Start it with --urls http://127.0.0.1:PORT and, optionally, --root DIR.
var app = WebApplication.CreateBuilder(args).Build();
string root = app.Configuration["root"] ?? Path.Combine(AppContext.BaseDirectory, "received");

app.MapPost("/{**repertory}", async (string repertory, HttpRequest request) =>
{
    IFormFile? file = (await request.ReadFormAsync()).Files["file"];
    if (file == null)
    {
        return Results.BadRequest();
    }
    string folder = Path.Combine(root, repertory);
    Directory.CreateDirectory(folder);
    using (FileStream stream = File.Create(Path.Combine(folder, Path.GetFileName(file.FileName))))
    {
        await file.CopyToAsync(stream);
    }
    return Results.Ok();
});

app.Run();
