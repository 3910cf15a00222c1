// Stand-in for the app's two servers, the channel backend (/api) and the YouTube Data API (/youtube/v3),
// answering from a JSON data file that it reads again at each request.
using System.Text.Json.Nodes;

public static class Api
{
    /// <summary>Builds the stand-in and starts it on url (port 0 picks a free one; see app.Urls).</summary>
    public static WebApplication Start(string url, string dataFile)
    {
        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        JsonNode Data(string list) => JsonNode.Parse(System.IO.File.ReadAllText(dataFile))[list];

        app.MapGet("/api/history", () =>
            from stream in Data("streams").AsArray()
            join application in Data("applications").AsArray()
                on (int)stream["APPID"] equals (int)application["APPID"]
            select Row(application, stream));

        // Unlike the YouTube Data API, this stub needs no key, ignores part and always sends
        // snippet and statistics, with the counts as the data file holds them, where YouTube sends
        // them as strings.
        app.MapGet("/youtube/v3/videos", (string id) =>
        {
            var videos = Data("videos").AsArray();
            return new
            {
                items = from videoId in id.Split(',')
                        join video in videos on videoId equals (string)video["id"]
                        select new
                        {
                            id = videoId,
                            snippet = new
                            {
                                title = video["title"]?.GetValue<string>(),
                                thumbnails = new
                                {
                                    @default = Thumbnail(videoId, "default"),
                                    medium = Thumbnail(videoId, "mqdefault"),
                                    high = Thumbnail(videoId, "hqdefault"),
                                },
                            },
                            statistics = new { viewCount = video["viewCount"]?.DeepClone(), likeCount = video["likeCount"]?.DeepClone(), commentCount = video["commentCount"]?.DeepClone() },
                        }
            };
        });

        // maxResults is required here and is not capped at 50, unlike YouTube's, which is optional
        // with a default of 5.
        app.MapGet("/youtube/v3/playlistItems", (string playlistId, int maxResults) =>
        {
            var playlist = Data("playlists").AsArray().FirstOrDefault(p => (string)p["id"] == playlistId);
            if (playlist == null)
                return Results.NotFound();
            return Results.Ok(new
            {
                items = playlist["videoIds"].AsArray().Take(maxResults)
                    .Select(videoId => new { contentDetails = new { videoId = (string)videoId } })
            });
        });

        app.Urls.Add(url);
        app.Start();
        return app;
    }

    /// <summary>The stream's fields over its application's, as one v_LiveApplication row.</summary>
    static JsonObject Row(JsonNode application, JsonNode stream)
    {
        var row = application.DeepClone().AsObject();
        foreach (var field in stream.AsObject())
            row[field.Key] = field.Value?.DeepClone();
        return row;
    }

    static object Thumbnail(string videoId, string size) => new { url = $"https://i.ytimg.com/vi/{videoId}/{size}.jpg" };
}
