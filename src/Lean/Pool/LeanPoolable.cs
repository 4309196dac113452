using UnityEngine;
using UnityEngine.Events;

namespace Lean.Pool
{
	/// <summary>
	/// Holds only spawn and despawn events; it has no behavior of its own.
	/// </summary>
	public class LeanPoolable : MonoBehaviour
	{
		/// <summary>Called when this object is spawned.</summary>
		public UnityEvent OnSpawn;

		/// <summary>Called when this object is despawned.</summary>
		public UnityEvent OnDespawn;
	}
}
