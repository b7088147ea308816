// The start program: loads the game's scene, then takes one command a line until standard input ends.
Game.Start();
string line;
while ((line = System.Console.ReadLine()) != null)
{
    Game.Run(line);
}
