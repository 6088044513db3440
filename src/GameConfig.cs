/// <summary>
/// Compile-time limits and starting amounts for chips, stamina, gold and gems.
/// </summary>
public class GameConfig
{
	public const int MAX_CHIP = 10;
	public const int MAX_STAMINA = 5;
	public const int INIT_GOLD = 1000;
    public const int INIT_STAMINA = 5;
    public const int INIT_CHIP = 10;
    public const int INIT_GEM = 100;
}
