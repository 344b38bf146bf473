/*
 * Declares the same pool marker twice, globally and in DrabeNex: a pool name plus an isPooled
 * flag.
 */
using UnityEngine;

[DisallowMultipleComponent]
[AddComponentMenu("")]
public class PoolObject : MonoBehaviour
{
	public string poolName;
	public bool isPooled = false;
}

namespace DrabeNex
{
	public class PoolObject : MonoBehaviour
	{
		public string poolName;
		public bool isPooled = false;
	}
}
