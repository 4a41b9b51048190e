/*
 * Runs the plugin on a console-logging host until an input line arrives.
 */
#:project src/Plugin.csproj
using System;
using Resto.Front.Api;

new Host(args[0], args[1], Console.Out);
using (new Plugin.EntryPoint())
{
    Console.ReadLine();
}
