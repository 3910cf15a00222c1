/*
 * Holds a developer key in a static, writable, app-wide field.
 */
namespace calretia
{
    public class DeveloperKey
    {
        public DeveloperKey()
        {
        }
        public static string DEVELOPER_KEY = "YOUR_DEVELOPER_KEY";

    }
}
