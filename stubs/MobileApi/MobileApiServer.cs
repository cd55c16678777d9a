// Stand-in for the app's mobile API server, which cannot be had here.
// Every answer is read from the data folder on each request; nothing is canned.
using System.Net.Http.Headers;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace MobileApi;

public static class MobileApiServer
{
    private static readonly object TrackingLock = new object();

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ContentRootPath = AppContext.BaseDirectory,
        });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        if (string.IsNullOrEmpty(builder.Configuration["Urls"]))
            builder.WebHost.UseUrls("http://localhost:5080");
        builder.Services.ConfigureHttpJsonOptions(o =>
        {
            o.SerializerOptions.PropertyNamingPolicy = null;
            o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
        });

        var app = builder.Build();
        var config = app.Configuration;
        string ApiKey() => config["ApiKey"] ?? "sample-mobile-key";
        string Data(params string[] parts)
        {
            var folder = config["DataFolder"];
            folder = string.IsNullOrEmpty(folder) ? Path.Combine(AppContext.BaseDirectory, "data") : Path.GetFullPath(folder);
            return Path.Combine(new[] { folder }.Concat(parts).ToArray());
        }
        JsonNode ReadJson(string name) => JsonNode.Parse(File.ReadAllText(Data(name)));
        string PagePath(HttpRequest request, string query) =>
            int.TryParse(request.Query[query], out var id) ? Data("pages", id + ".html") : null;
        IResult Json(object value) => value == null ? Results.Content("null", "application/json; charset=utf-8") : Results.Json(value);
        IResult Raw(string name) => Results.Content(File.ReadAllText(Data(name)), "application/json; charset=utf-8");

        // Diseases with their full assets, optionally keeping only one AssetType.
        IResult Reimbursements(string assetType)
        {
            var assets = ReadJson("assets.json").AsArray()
                .GroupBy(a => (int)a["AssetId"]).ToDictionary(g => g.Key, g => g.First());
            var result = new JsonArray();
            foreach (var disease in ReadJson("diseases.json").AsArray())
            {
                var list = new JsonArray();
                foreach (var id in disease["AssetIds"]?.AsArray() ?? new JsonArray())
                {
                    if (assets.TryGetValue((int)id, out var asset) &&
                        (assetType == null || (string)asset["AssetType"] == assetType))
                        list.Add(asset.DeepClone());
                }
                result.Add(new JsonObject
                {
                    ["ReimbursementDiseaseId"] = disease["ReimbursementDiseaseId"]?.DeepClone(),
                    ["ReimbursementDiseaseName"] = disease["ReimbursementDiseaseName"]?.DeepClone(),
                    ["Assets"] = list,
                });
            }
            return Json(result);
        }

        // Every route ends with /{key}; a wrong key answers 401 before the handler runs.
        var api = app.MapGroup("/api").AddEndpointFilter(async (ctx, next) =>
            ctx.HttpContext.Request.RouteValues["key"] as string == ApiKey() ? await next(ctx) : Results.Unauthorized());

        api.MapGet("/Reimbursement/GetListOfPublishAssets/{key}", () => Raw("assets.json"));
        api.MapGet("/Reimbursement/GetListOfReimbursementAsset/{key}", () => Reimbursements(null));
        api.MapGet("/Reimbursement/GetListOfReimbursementPlans/{key}", () => Reimbursements("Program"));
        api.MapGet("/Reimbursement/GetListOfReimbursementByDrugs/{key}", () => Reimbursements("Drug"));
        api.MapGet("/Common/GetAllMemberInstitutions/{key}", () => Raw("member-institutions.json"));
        api.MapGet("/Committee/GetListOfCommittee/{key}", () => Raw("member-institutions.json"));

        api.MapGet("/PageContent/GetPageContentItemById/{key}", (HttpRequest request) =>
        {
            var path = PagePath(request, "pageId");
            if (path == null || !File.Exists(path)) return Json(null);
            return Json(new
            {
                ItemDictionaryId = int.Parse(request.Query["pageId"]),
                Text = File.ReadAllText(path),
                LastUpdated = File.GetLastWriteTimeUtc(path).ToString("o"),
            });
        });

        api.MapGet("/PageContent/GetPageContent/{key}", (HttpRequest request) =>
        {
            var path = PagePath(request, "pageid");
            return Json(path != null && File.Exists(path) ? File.ReadAllText(path) : null);
        });

        api.MapGet("/Common/GetSiteConfigValueByName/{key}", (HttpRequest request) =>
        {
            string name = request.Query["name"];
            var settings = File.Exists(Data("settings.json")) ? ReadJson("settings.json") as JsonObject : null;
            if (name == null || settings == null || !settings.TryGetPropertyValue(name, out var value) || value == null)
                return Json(null);
            var text = value.GetValueKind() == JsonValueKind.String ? (string)value : value.ToJsonString();
            return Json(new { Name = name, Value = text });
        });

        api.MapGet("/Common/GetFileFromFileManager/{key}", (HttpContext http) =>
        {
            if (!int.TryParse(http.Request.Query["fileManagerId"], out var id)) return Results.NotFound();
            var folder = Data("files", id.ToString());
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault() : null;
            if (file == null) return Results.NotFound();
            var bytes = File.ReadAllBytes(file);
            http.Response.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
            {
                FileName = Path.GetFileName(file),
                Size = bytes.Length,
            }.ToString();
            return Results.Bytes(bytes, "application/octet-stream");
        });

        api.MapPost("/Tracking/SetReimbursementTracker/{key}", async (HttpRequest request) =>
        {
            string line;
            try
            {
                using var reader = new StreamReader(request.Body);
                var node = JsonNode.Parse(await reader.ReadToEndAsync());
                line = node?.ToJsonString() ?? "null";
            }
            catch (JsonException)
            {
                return Results.BadRequest();
            }
            int number;
            lock (TrackingLock)
            {
                var path = Data("tracking.log");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, line + Environment.NewLine);
                number = File.ReadAllLines(path).Length;
            }
            return Json(new { TrackingId = number });
        });

        return app;
    }
}
