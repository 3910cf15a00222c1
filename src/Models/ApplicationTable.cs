using System;
namespace calretia.Models
{
    /// <summary>
    /// An application of the channel; its AppLiveTable rows are its streams.
    /// </summary>
    public class ApplicationTable
    {
        public int APPID { get; set; }
        public string APPName { get; set; }
        public DateTime? APPStartDate { get; set; }
        public string APPShortDescription { get; set; }
        public string APPLongDescription { get; set; }
        public bool? APPIsActive { get; set; }
        public bool? APPIsLive { get; set; }
    }
}
