using calretia.Models;
using calretia.Services;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace calretia.NewsAPI
{
    public class AllChannels
    {
        /// <summary>
        /// Every stream of the channel, live or past, with its application's fields.
        /// </summary>
        public static async Task<List<v_LiveApplication>> GetChannelHistory()
        {
            var jsonHistory = await new HttpClient().GetStringAsync(ApiAddress.CHANNEL_API + "/history");
            return JsonConvert.DeserializeObject<List<v_LiveApplication>>(jsonHistory);
        }
    }
}
