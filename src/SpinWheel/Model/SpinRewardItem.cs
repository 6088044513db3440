/*
 * Serializable reward entry holding an item type, an item id and an integer value.
 */
namespace SpinWheel.Model
{
	[System.Serializable]
	public struct SpinRewardItem
	{
		public ItemType itemType;
		public int itemId;
		public int value;
	}
}
