/*
 * Tower scene root; entering the kingdom only deactivates its game object.
 */
using UnityEngine;

public class MerlinTowerSystem : MonoBehaviour
{
    public void EnterKingdom()
    {
        gameObject.SetActive(false);
    }
}
