namespace calretia.Services
{
    public class ApiAddress
    {
        /// <summary>
        /// Static and mutable like DeveloperKey.DEVELOPER_KEY, so a caller can point the app at another server.
        /// </summary>
        public static string YOUTUBE_API = "https://www.googleapis.com/youtube/v3";
        public static string CHANNEL_API = "https://api.company.example/api";
    }
}
