// The start: the Parse stand-in on 127.0.0.1, scene 0, then a player's commands from standard input, one a line.
using System;

var server = new ParseServer(Game.FreePort());
Game.Start(server.Url);
Console.WriteLine(Game.Show());
for (string line; (line = Console.ReadLine()) != null;)
	Console.WriteLine("> " + line + "\n" + Game.Run(line));
