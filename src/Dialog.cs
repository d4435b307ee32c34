/*
 * Dialog base type; it adds nothing to UIControler's show and hide.
 */
namespace UI
{
    public class Dialog : UIControler
    {
    }
}
