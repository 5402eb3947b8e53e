using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts, read once from TextRes: one "Group id text" line each, "\n" for a new line.
/// </summary>
public class TextResLang
{
	private static Dictionary<string, string> _textDict;

	public static string get(GameConfig.TextResGroupEnum group, int id)
	{
		if (_textDict == null)
		{
			_textDict = new Dictionary<string, string>();
			foreach (string line in Resources.Load<TextAsset>("TextRes").text.Split('\n'))
			{
				string[] word = line.TrimEnd('\r').Split(new char[] { '\t' }, 3);
				if (word.Length == 3)
				{
					_textDict[word[0] + word[1]] = word[2].Replace("\\n", "\n");
				}
			}
		}

		string text;
		if (!_textDict.TryGetValue(group.ToString() + id, out text))
		{
			Debug.LogError("no text " + group + " " + id);
			return string.Empty;
		}
		return text;
	}
}
