/*
 * Defines two property-only data classes with no logic. AppLiveTable holds one ALT record tied to
 * an application through APPID and a virtual ApplicationTable reference that subclasses may
 * override; v_LiveApplication flattens APP and ALT columns into a single object.
 */
using System;
using Xamarin.Forms;
namespace calretia.Models
{
    public class AppLiveTable
    {
        public int ALTID { get; set; }
        public int APPID { get; set; }
        public string ALTName { get; set; }
        public string ALTVedioID { get; set; }
        /// <summary>
        /// Nullable flags keep an unset value (null) distinct from false.
        /// </summary>
        public bool? ALTIsLive { get; set; }
        public bool? ALTIsActive { get; set; }
        public string ALTDescription { get; set; }
        public virtual ApplicationTable ApplicationTable { get; set; }
        
    }
    public class v_LiveApplication
    {
        public int APPID { get; set; }
        public string APPName { get; set; }
        public DateTime? APPStartDate { get; set; }
        public string APPShortDescription { get; set; }
        public string APPLongDescription { get; set; }
        public bool? APPIsActive { get; set; }
        public bool? APPIsLive { get; set; }
        public int ALTID { get; set; }
        public string ALTName { get; set; }
        public string ALTVedioID { get; set; }
        public bool? ALTIsLive { get; set; }
        public bool? ALTIsActive { get; set; }
        public string ALTDescription { get; set; }
    }
}
