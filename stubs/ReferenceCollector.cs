// Stand-in for the ReferenceCollector component of an outside framework: a small replacement holding the objects
// that the scene filled in, by key.
using System.Collections.Generic;
using UnityEngine;

public class ReferenceCollector : MonoBehaviour
{
	public readonly Dictionary<string, Object> data = new();
	public T Get<T>(string key) where T : Object => data.TryGetValue(key, out var o) ? o as T : null;
}
