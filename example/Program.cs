// The program's start: `dotnet run --project example [scene]` starts at StartScene, or at the scene
// named, then takes one input a line from standard input until quit or its end.
using System;

Game game = new Game(args.Length > 0 ? args[0] : "StartScene");
for (string line; game.Running && (line = Console.ReadLine()) != null;) game.Do(line);
