using calretia.NinePages;
using Xamarin.Forms;

namespace calretia
{
    public class App : Application
    {
        public App()
        {
            // HomePage's About item pushes onto this NavigationPage.
            MainPage = new NavigationPage(new HomePage());
        }
    }
}
