using UnityEngine;

/// <summary>
/// A part that a Pool hands out and takes back once CanRemove holds.
/// </summary>
public abstract class IPoolable : MonoBehaviour {
	public abstract bool CanRemove();
}
