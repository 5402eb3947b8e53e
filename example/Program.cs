// The start: does Unity's part for the scripts in src/. Reads commands from standard input:
// frame N, tap X Y, key NAME, screen, menu NAME, quit.
using System;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		PlayerPrefs.useFile("game.prefs");
		EngineHost.sceneBuilder = Scenes.build;
		Application.LoadLevel("Rfo_chi_begin");
		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0 || word[0].StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line);
			if (word[0] == "frame")
			{
				for (int i = word.Length > 1 ? int.Parse(word[1]) : 1; i > 0 && !EngineHost.quitRequested; i--)
				{
					EngineHost.frame();
				}
			}
			else if (word[0] == "tap")
			{
				EngineHost.tap(float.Parse(word[1]), float.Parse(word[2]));
				EngineHost.frame();
			}
			else if (word[0] == "key")
			{
				EngineHost.key(Enum.Parse<KeyCode>(word[1]));
				EngineHost.frame();
			}
			else if (word[0] == "screen")
			{
				EngineHost.drawn.ForEach(drawCall => Console.WriteLine("  " + drawCall));
			}
			else if (word[0] == "menu")
			{
				menu(line.Substring(5).Trim());
			}
			else if (word[0] == "quit")
			{
				Application.Quit();
			}
			else
			{
				Console.WriteLine("commands: frame N, tap X Y, key NAME, screen, menu NAME, quit");
			}
		}
	}

	// Runs the [ContextMenu] item of that name on the scene's components, as Unity's editor does.
	private static void menu(string item)
	{
		foreach (GameObject gameObject in EngineHost.objects)
		{
			foreach (Component component in gameObject.GetComponentsInChildren<Component>())
			{
				foreach (MethodInfo method in component.GetType().GetMethods())
				{
					ContextMenuAttribute contextMenu = method.GetCustomAttribute<ContextMenuAttribute>();
					if (contextMenu != null && contextMenu.menuItem == item)
					{
						method.Invoke(component, null);
					}
				}
			}
		}
	}
}
