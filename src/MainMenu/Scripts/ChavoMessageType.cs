using UnityEngine;

// The message on screen (MessageContainer.curMessage / auxMessage); None is the default.
public enum ChavoMessageType
{
	None,
	LowBattery,
	BeforeSavingData,
	SavingData,
	DataCorrupted,
	Corrupt,
	Busy_AllocFailed,
	Unknown,
	NotEnoughBlocks,
	NotEnoughInodes,
	UnsupportedExtension,
	WiimoteNonConnected,
	BlockInput
}
