using System;
using UnityEngine;

/// <summary>
/// The floor's room. Its animation clip is missing art, so a climb ends at once.
/// </summary>
public class MerlinFloorAnimation : MonoBehaviour
{
    [SerializeField]
    private Transform _door;

    public void SetCurrentRoomData(UserMerlinTowerData data)
    {
        // The room's look comes from the floor's art, which is missing.
    }

    public Vector3 GetDoorPosition()
    {
        return _door.position;
    }

    public void PlayAnimation(Action onFinished)
    {
        onFinished();
    }
}
