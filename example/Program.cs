using System;

// The host: builds the scene, then reads the player's commands until the end of input.
Host host = Host.Start();
string line;
while ((line = Console.ReadLine()) != null)
    Console.Write(host.Run(line));
