// Stand-in for the cross-promotion SDK's promoted-app config: the fields the game reads.
namespace crosspromotion
{
    public class CrossPromotionItemConfig
    {
        public string name;
        public string rewardType;
        public int reward;
        public string androidLink;
    }
}
