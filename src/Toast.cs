/*
 * Keeps only the last toast's text; icon, duration and queuing are ignored.
 */
namespace UI
{
    public class Toast
    {
        public string text;

        public void Show(string text, string icon, float seconds, bool queue)
        {
            this.text = text;
        }
    }
}
