/*
 * Declares a single PlayVedio method taking a text string and video ID.
 */
namespace calretia
{
    public interface IVideoEntry
    {
        void PlayVedio(string txt, string VedioID);
    }
}
