/*
 * Singleton that only stores a target GameObject and a method name.
 */
using UnityEngine;

public class ButtonMethodHandle : SingletonBase<ButtonMethodHandle> {
	public GameObject _targetObject;
	public string _methodName;
}
