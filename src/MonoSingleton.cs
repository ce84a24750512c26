/*
 * Base for components that keep one static instance per type T; Awake calls InitSingleton, which
 * each subclass implements.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour
{
	private static T singleton;

	protected static T Instance
	{
		get { return singleton; }
		set { singleton = value; }
	}

	protected virtual void Awake()
	{
		InitSingleton();
	}

	protected abstract void InitSingleton();
}
