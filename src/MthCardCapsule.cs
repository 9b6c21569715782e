using UnityEngine;

/// <summary>
/// The box card, the unknown to isolate.
/// </summary>
public class MthCardCapsule : MthCardBase
{
}
