/*
 * Extension returning the component's sibling T on the same GameObject, adding one first when none
 * exists.
 */
using UnityEngine;

namespace Common.Utilities {
	public static class MethodExtensionForMonoBehaviourTransform {


		public static T GetOrAddComponent<T> (this Component child) where T : Component {
			T result = child.GetComponent<T> ();
			if (result == null) {
				result = child.gameObject.AddComponent<T> ();
			}
			return result;
		}

	}
}
