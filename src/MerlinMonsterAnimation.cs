using UnityEngine;

/// <summary>
/// The monster model's animation, which is missing art.
/// </summary>
public class MerlinMonsterAnimation : MonoBehaviour
{
}
