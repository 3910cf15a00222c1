/*
 * Declares a single Show method that takes an ad unit string.
 */
namespace calretia
{
    public interface IAdmobInterstitial
    {
        void Show(string adUnit);
    }
}
