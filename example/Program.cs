// Start: dotnet run --project example [< commands.txt]
using System;

var host = new Host(Console.Out);
string line;
while ((line = Console.ReadLine()) != null && host.Run(line)) { }
