// Stand-in for the game server that online commands go to: records each command and prints its type.
using System;
using System.Collections.Generic;

public static class GameServer
{
	public static List<object> commands = new List<object>();

	public static void receive(object command)
	{
		commands.Add(command);
		Console.WriteLine("GameServer: " + command.GetType().Name);
	}
}
