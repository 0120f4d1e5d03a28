/// <summary>
/// Screen that Loading shows once the menus are back.
/// </summary>
public enum LoadingState {
	Menu,
	Shop,
	Play
}

/// <summary>
/// Shop tabs; the tab objects' names carry the value as their tenth character.
/// </summary>
public enum ShopState {
	Booster = 0,
	Weapons = 1,
	Armory = 2
}

public enum Worlds {
}

/// <summary>
/// Receives a button's click.
/// </summary>
public interface EventListener {
	void OnEvent();
}
