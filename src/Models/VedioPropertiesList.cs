namespace calretia.Models
{
    /// <summary>
    /// One video's YouTube details; CID is the id of the entry it was asked for.
    /// </summary>
    public class VedioPropertiesList
    {
        public string CID { get; set; }
        public string VideoId { get; set; }
        public string Title { get; set; }
        public string DefaultThumbnailUrl { get; set; }
        public string MediumThumbnailUrl { get; set; }
        public string HighThumbnailUrl { get; set; }
        public int? ViewCount { get; set; }
        public int? LikeCount { get; set; }
        public int? CommentCount { get; set; }
    }
}
