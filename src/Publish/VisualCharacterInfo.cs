/*
 * Serializable pair of GameObject references for a character's lock icon and selected icon.
 */
using System;
using UnityEngine;

namespace Publish
{
	[System.Serializable]
	public struct VisualCharacterInfo
	{
		public GameObject iconLock;
		public GameObject iconSelected;
	}
}
