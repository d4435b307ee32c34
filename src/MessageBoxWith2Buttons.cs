/*
 * Two-button message box parameters: title, body text, both button labels and a callback for each.
 */
using System;
using UI;

public class MessageBoxWith2Buttons : UIControler
{
    public class Parameter : UIParameter
    {
        public string title;
        public string content;
        public string yes;
        public string no;
        public Action yesCallback;
        public Action noCallback;
    }
}
