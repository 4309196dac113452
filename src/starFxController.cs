using UnityEngine;

/// <summary>
/// The star effect of the result popup; its animation is the engine's.
/// </summary>
public class starFxController : MonoBehaviour
{
}
