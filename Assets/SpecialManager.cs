using UnityEngine;

/// <summary>
/// The specials of a run, taken from the boosters in the three slots. A booster's ID is its place
/// in the booster list: 0 MasterJumper, 1 FakeDeath, 2 Moneymaker, 3 FasterThanLightening,
/// 4 IceTrap (freezes the next 5 enemies), 5 KillerInstinct (wins the next 3 fights),
/// 6 HeartOfSurvivor (survives 1 lost fight).
/// </summary>
public class SpecialManager : IGame {

	public bool MasterJumper;
	public bool FakeDeath;
	public bool Moneymaker;
	public bool FasterThanLightening;

	public int IceTrapValue;
	public int KillerInstictValue;
	public int HeartOfSurvivorValue;

	public void Refresh() {
		MasterJumper = false;
		FakeDeath = false;
		Moneymaker = false;
		FasterThanLightening = false;
		IceTrapValue = 0;
		KillerInstictValue = 0;
		HeartOfSurvivorValue = 0;

		foreach(Item booster in GameManager.currentBooster) {
			if(booster == null) {
				continue;
			}
			switch(booster.ID) {
				case 0: MasterJumper = true; break;
				case 1: FakeDeath = true; break;
				case 2: Moneymaker = true; break;
				case 3: FasterThanLightening = true; break;
				case 4: IceTrapValue = 5; break;
				case 5: KillerInstictValue = 3; break;
				case 6: HeartOfSurvivorValue = 1; break;
			}
		}
	}

	/// <summary>
	/// Clears the HUD icon of each slot whose special is used up.
	/// </summary>
	public void RefreshItems() {
		for(int i = 0; i < 3; i++) {
			Item booster = GameManager.currentBooster[i];
			if(booster != null && IsUsedUp(booster.ID)) {
				UIManager.Game.items[i].sprite = null;
			}
		}
	}

	bool IsUsedUp(int id) {
		switch(id) {
			case 1: return !FakeDeath;
			case 4: return IceTrapValue <= 0;
			case 5: return KillerInstictValue <= 0;
			case 6: return HeartOfSurvivorValue <= 0;
		}
		return false;
	}
}
