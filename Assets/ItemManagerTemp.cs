/// <summary>
/// Keeps the items chosen for a run, for the level, where no ItemManager exists.
/// </summary>
public static class ItemManagerTemp {
	public static Item currentWeapon;
	public static Item currentArmory;
}
