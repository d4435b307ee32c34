/*
 * Base screen type: OnShow activates its game object, OnHide deactivates it, and subclasses may
 * override both.
 */
using UnityEngine;

namespace UI
{
    public class UIControler : MonoBehaviour
    {
        public class UIParameter
        {
        }

        public virtual void OnShow(UIParameter orgParam = null)
        {
            gameObject.SetActive(true);
        }

        public virtual void OnHide(UIParameter orgParam = null)
        {
            gameObject.SetActive(false);
        }
    }
}
