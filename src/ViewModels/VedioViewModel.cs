/*
 * Fetches the videos of a YouTube playlist through the YouTube Data API and turns them into
 * VedioPropertiesList records. InitDataAsync stores the playlist id and builds the playlistItems
 * URL in static fields. GetVideoIdsFromPlaylistAsync then reads that URL to collect video ids, and
 * GetVideosDetailsAsync sends all those ids in one videos request to read snippet and statistics.
 * Because the URL is static, reading ids depends on InitDataAsync having run first, and every load
 * shares it. HTTP failures reach the caller, while JSON reading failures return whatever was built
 * so far.
 */
using System.Net.Http;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using calretia.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.CompilerServices;
using calretia;
using calretia.Services;

namespace calretia.ViewModels
{
    
    /// <summary>
    /// The loading methods are static and return their lists without assigning
    /// VedioPropertiesLists, so a caller must set that property for bindings to be notified.
    /// </summary>
    public class VedioViewModel : INotifyPropertyChanged
    {

        private List<VedioPropertiesList> _VedioPropertiesLists;
        public List<VedioPropertiesList> VedioPropertiesLists
        {
            get { return _VedioPropertiesLists; }
            set
            {
                _VedioPropertiesLists = value;
                OnPropertyChanged("VedioPropertiesLists");
            }
        }
        public VedioViewModel()
        {
        }

        //Loads all videos of the given YouTube playlist
        public static async Task<List<VedioPropertiesList>> InitDataAsync(string playlistid)
        { 
            playlistID = playlistid;
            // Only one page of at most 48 items is requested and no page token is followed, so a
            // longer playlist yields at most 48 videos.
            apiUrlForPlaylist = string.Format(ApiAddress.YOUTUBE_API + "/playlistItems?part=contentDetails&maxResults=48&playlistId={0}&key={1}", playlistid, DeveloperKey.DEVELOPER_KEY);

            var videoIds = await GetVideoIdsFromPlaylistAsync();
            // The id list is passed as both arguments, so each record's CID is set to its own
            // video id.
            return await GetVideosDetailsAsync(videoIds, videoIds);
        }
        
        private static async Task<List<string>> GetVideoIdsFromPlaylistAsync()
        {
            // This request is made outside the try block, so a failed request throws to the caller
            // instead of yielding an empty list.
            var jsonVideoStringContent = await new HttpClient().GetStringAsync(apiUrlForPlaylist);
            var videoIds = new List<string>();

           

            try
            {
                JObject playlist = JsonConvert.DeserializeObject<dynamic>(jsonVideoStringContent);
                foreach (var playlistItem in playlist.Value<JArray>("items"))
                {
                    // An item without contentDetails adds a null id, which still takes a slot in
                    // the list.
                    videoIds.Add(playlistItem.Value<JObject>("contentDetails")?.Value<string>("videoId"));

                }
            }
            catch (Exception e) { }

            // If parsing throws partway, the ids added before the failure are returned.
            return videoIds;
        }

        /// <summary>
        /// This overload makes the same request and parsing as the one above, building its result
        /// from apiUrlForPlaylist.
        /// </summary>
        private static async Task<List<string>> GetVideoIdsFromPlaylistAsync(List<v_LiveApplication> listchannel)
        {
            var jsonVideoStringContent = await new HttpClient().GetStringAsync(apiUrlForPlaylist);
            var videoIds = new List<string>();
            
           

            try
            {
                JObject playlist = JsonConvert.DeserializeObject<dynamic>(jsonVideoStringContent);
                foreach (var playlistItem in playlist.Value<JArray>("items"))
                {
                    videoIds.Add(playlistItem.Value<JObject>("contentDetails")?.Value<string>("videoId"));

                }
            }
            catch (Exception e) { }

            return videoIds;
        }
      
        

       
        public static async Task<List<VedioPropertiesList>> GetVideosDetailsAsync(List<string> videoIds, List<string> channelId)
        {
            // Returning early also keeps the Remove below from running on an empty string.
            if (videoIds.Count == 0)
                return new List<VedioPropertiesList>();
            string vIds = "";
            foreach (string videoId in videoIds)
            {
                vIds += videoId + ",";
            }
            // Drops the trailing comma, so ids a and b give "a,b," and then "a,b", which fills the
            // {0} of apiUrlForVideosDetails.
            vIds = vIds.Remove(vIds.Length - 1);
            var jsonVideoStringContent = await new HttpClient().GetStringAsync(string.Format(apiUrlForVideosDetails, vIds));
            List<VedioPropertiesList> vediocatalogue = new List<VedioPropertiesList>();

            try
            {
                JObject response = JsonConvert.DeserializeObject<dynamic>(jsonVideoStringContent);
                JArray items = response.Value<JArray>("items");
                // channelId is read at the index of the item's own id, since the response leaves out
                // the ids that it does not hold.
               foreach( JToken item in items) {
                    
                        JObject snippet= item.Value<JObject>("snippet");
                    JObject statistics= item.Value<JObject>("statistics");

                    // If an item's id is not found in videoIds, IndexOf gives -1 and the indexer
                    // throws. The catch then returns the records built before that item.
                    VedioPropertiesList vedioList = new VedioPropertiesList
                    {
                        CID = channelId[videoIds.IndexOf(item.Value<string>("id"))],
                        VideoId = item?.Value<string>("id"),
                        Title = snippet.Value<string>("title"),
                        DefaultThumbnailUrl = snippet?.Value<JObject>("thumbnails")?.Value<JObject>("default")?.Value<string>("url"),
                        MediumThumbnailUrl = snippet?.Value<JObject>("thumbnails")?.Value<JObject>("medium")?.Value<string>("url"),
                        HighThumbnailUrl = snippet?.Value<JObject>("thumbnails")?.Value<JObject>("high")?.Value<string>("url"),
                        ViewCount = statistics?.Value<int>("viewCount"),
                        LikeCount = statistics?.Value<int>("likeCount"),
                        CommentCount = statistics?.Value<int>("commentCount")
                    };
                    
                    vediocatalogue.Add(vedioList);

                }
                return vediocatalogue;

            }

            catch (Exception e) { return vediocatalogue; }
        }
        
        
        #region Fields

        /// <summary>
        /// Holds the last playlist id passed to InitDataAsync and is shared by every instance.
        /// </summary>
        public static string playlistID = "";
        /// <summary>
        /// Stays empty until InitDataAsync builds it, so the id-reading methods need that call
        /// first.
        /// </summary>
        private static string apiUrlForPlaylist = "";
        /// <summary>
        /// A template whose {0} receives the comma-joined ids. The key is appended once, when the
        /// type initializes.
        /// </summary>
        private static string apiUrlForVideosDetails = ApiAddress.YOUTUBE_API + "/videos?part=snippet,statistics&id={0}&key="+DeveloperKey.DEVELOPER_KEY;

        #endregion
        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // The event is raised only when at least one handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion


    }
}
