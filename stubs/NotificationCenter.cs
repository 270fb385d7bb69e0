// Stand-in for the NotificationCenter script: observers register a (component, name) pair, and a
// posted name calls that component's method of the same name (public or private, no arguments).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class NotificationCenter {

	static NotificationCenter defaultCenter;

	public static NotificationCenter DefaultCenter {
		get {
			if (defaultCenter == null)
				defaultCenter = new NotificationCenter();
			return defaultCenter;
		}
	}

	readonly List<KeyValuePair<Component, string>> observers = new List<KeyValuePair<Component, string>>();

	public void AddObserver(Component observer, string name) {
		if (!observers.Exists(o => ReferenceEquals(o.Key, observer) && o.Value == name))
			observers.Add(new KeyValuePair<Component, string>(observer, name));
	}

	public void PostNotification(object sender, string name) {
		observers.RemoveAll(o => !o.Key);
		foreach (KeyValuePair<Component, string> o in observers.ToArray()) {
			if (o.Value != name || !o.Key)
				continue;
			for (Type type = o.Key.GetType(); type != null; type = type.BaseType) {
				MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null) {
					method.Invoke(o.Key, null);
					break;
				}
			}
		}
	}
}
