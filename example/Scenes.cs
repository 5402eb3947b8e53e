// The engine's part that scene files would do: builds each scene the game loads by name.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Creates the named scene's GameObjects and components directly. Names must match exactly, and
	/// each call builds a fresh set of objects.
	/// </summary>
	public static void build(string name)
	{
		// Builds the managers. When this scene is built again, the managers whose Awake keeps the
		// first instance, such as Inventory, OfflineManager and ItemMallManager, destroy the new
		// copies.
		if (name == "Rfo_chi_begin")
		{
			new GameObject("Inventory").AddComponent<Inventory>();
			new GameObject("OfflineManager").AddComponent<OfflineManager>();
			GameObject itemMallManager = new GameObject("ItemMallManager");
			itemMallManager.AddComponent<ItemMallManager>();
			new GameObject("GameConnectionEvent").AddComponent<GameConnectionEvent>();
			// NGSTeam is handed the ItemMallManager GameObject created just above, so that line
			// must come first.
			new GameObject("NGSTeamObject").AddComponent<NGSTeam>()._ItemMallManager = itemMallManager;
			GameObject gui = new GameObject("GUI");
			gui.AddComponent<GUIMain>();
			gui.AddComponent<GUIStartPageEventHandler>();
			gui.AddComponent<AudioSource>();
		}
		else if (name == "Rfo_chi_camp")
		{
			GameObject gui = new GameObject("GUI");
			gui.AddComponent<GUIMain>();
			// The handler starts with an empty font list.
			gui.AddComponent<GUIMainEventHandler>()._guiFontList = new GUIFontInfo[0];
			gui.AddComponent<AudioSource>();
		}
		else if (name == "Rfo_chi_begin_addition1")
		{
			new GameObject("CharInfoRes").AddComponent<CharInfoRes>();
		}
		else if (name == "Rfo_chi_begin_addition2")
		{
			new GameObject("SupporterInfoRes").AddComponent<SupporterInfoRes>();
		}
		else if (name == "Rfo_chi_begin_addition3")
		{
			new GameObject("InvItemInfoRes").AddComponent<InvItemInfoRes>();
		}
		else if (name == "Rfo_chi_begin_additionFinal")
		{
			new GameObject("StageInfoRes").AddComponent<StageInfoRes>();
		}
		else if (name == "cs1-scene" || name == "cs1-scene-lubu")
		{
			new GameObject("CutSceneProgramme").AddComponent<CutSceneProgramme>();
		}
		else
		{
			// An unknown name only logs an error and creates nothing.
			Debug.LogError("no scene " + name);
		}
	}
}
