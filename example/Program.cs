// Plays Unity's part: `dotnet run --project example [-- N]` starts at build index N and reads commands, one a line.
Game.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
for (string line; !UnityEngine.Host.HasQuit && (line = System.Console.ReadLine()) != null;) Game.Do(line);
Game.Close();
