/*
 * A singleton that records UI requests instead of drawing them: the last opened path and
 * parameter, a stack of dialog paths, the toast and the cloud.
 */
using System;
using System.Collections.Generic;

namespace UI
{
    public class UIManager
    {
        public static readonly UIManager inst = new UIManager();

        public readonly Toast toast = new Toast();
        public readonly Cloud Cloud = new Cloud();
        public readonly List<string> dialogs = new List<string>();
        public string openedPath;
        public UIControler.UIParameter openedParam;

        /// <summary>
        /// The animation, hide and mask flags are ignored. A dialog is pushed onto the stack and is
        /// then also recorded as the last opened screen.
        /// </summary>
        public void OpenDlg(string path, UIControler.UIParameter param, bool playAnimation, bool hidePrevious, bool showMask)
        {
            dialogs.Add(path);
            OpenPopup(path, param);
        }

        public void OpenPopup(string path, UIControler.UIParameter param)
        {
            // Only the most recent screen is kept; each open overwrites both fields.
            openedPath = path;
            openedParam = param;
        }

        public void BackToPreDlg(UIControler.UIParameter param, Action callback)
        {
            // On an empty stack nothing is removed, but the callback still runs. The param
            // argument is ignored.
            if (dialogs.Count > 0)
            {
                dialogs.RemoveAt(dialogs.Count - 1);
            }
            if (callback != null)
            {
                callback();
            }
        }
    }
}
