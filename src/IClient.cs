/*
 * Contract for objects that are handed a service of type T through Serve.
 */
using UnityEngine;

public interface IClient<T> where T : CService<T> {
	void Serve(T service);
}
