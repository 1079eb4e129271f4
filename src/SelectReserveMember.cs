using UnityEngine;

/// <summary>
/// Reserve-member list of the line-up screen. PlayerGenerator only holds a reference to it; the
/// reserves are listed by SelectStartingLinup.
/// </summary>
public class SelectReserveMember : MonoBehaviour
{
}
