/*
 * Sale offer kinds numbered from HERO2 as 0, so HERO6 is 4, GOLD is 5 and STAMINA is 6.
 */
namespace Publish
{
	public enum SaleOffType
	{
		HERO2 = 0,
		HERO3,
		HERO4,
        HERO5,
        HERO6,
        GOLD,
        STAMINA
	}
}
