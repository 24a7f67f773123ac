/*
 * Holds the text of one ad entry, which is one line of the main screen's ad box.
 */
namespace Obrimex
{
    public class AdData
    {
        public string adContent;
    }
}
