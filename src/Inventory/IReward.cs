namespace Inventory
{
    /// <summary>
    /// Something that grants its items when claimed.
    /// </summary>
    public interface IReward
    {
        void OnRewardClaimed();
    }
}
