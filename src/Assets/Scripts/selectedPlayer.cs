using UnityEngine;

public enum Characters
{
	Chavo,
	Quico,
	Nhonho,
	Popis,
	None,
	Potro
}

// One player slot (one Wii Remote): the character it plays and npcPlayer, which is true for a human player.
public class selectedPlayer
{
	public Characters characterNumber;
	public bool npcPlayer;

	public selectedPlayer(Characters character, bool npc)
	{
		characterNumber = character;
		npcPlayer = npc;
	}
}
