using UnityEngine;

// What a hole holds; Nothing..SpecialTreasure index CazaTesorosGameState.prizesPrefabs from 0.
public enum EnumCazaTesorosTypeHole {
	Null,
	Nothing,
	Coin,
	Rubi,
	Diamond,
	SpecialTreasure
}
