/// <summary>
/// The store's item kinds; StoreManager.FindItemByType maps each to its StoreItem.
/// </summary>
public enum StoreItemType
{
	Rocket,
	Unlockable_MachineGun
}
