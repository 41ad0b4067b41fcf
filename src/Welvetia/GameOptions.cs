using UnityEngine;
using System.Text;

// The options kept on the NAND (options.bin through NANDManagement) and the save banner (banner.bin).
public class GameOptions : MonoBehaviour {
	public const int GAME_CODE_MAX_PLAYERS = 4;

	public static class available_languages {
		public const byte ESPANOL = 0;
		public const byte ENGLISH = 1;
		public const byte BRAZILIAN_PORTUGUESE = 2;
	}

	public OptionsData dataGames = new OptionsData(32, 29);
	public bool readDataDone = false;
	public bool initializationProcessDone = false;
	public SaveBanner bannerObject = new SaveBanner();
	private NANDManagement nandManagement;

	void Awake() {
		DontDestroyOnLoad(gameObject);
		nandManagement = (NANDManagement)GetComponent(typeof(NANDManagement));
	}

	public OptionsData getOptionsData() {
		return dataGames;
	}

	public void setOptionsData(OptionsData data) {
		dataGames = data;
		nandManagement.saveData(data);
	}

	public bool isDataSavedFinish() {
		return !nandManagement.isSaving;
	}
}

// banner.bin as the Wii Menu's Data Management reads it: the "WIBN" header with the title and subtitle in UTF-16,
// then the 192x64 banner and eight 48x48 icons in RGB5A3 (blank: the art is not in this repository).
public class SaveBanner {
	public const int SIZE = 61600;
	private AlignedBuffer buffer;

	public AlignedBuffer GetBuffer() {
		if (buffer == null) {
			byte[] data = new byte[SIZE];
			Encoding.ASCII.GetBytes("WIBN").CopyTo(data, 0);
			data[0x0F] = 0x02; // the icons loop
			Encoding.BigEndianUnicode.GetBytes("El Chavo").CopyTo(data, 0x20);
			Encoding.BigEndianUnicode.GetBytes("Datos de juego").CopyTo(data, 0x60);
			buffer = new AlignedBuffer(SIZE, AlignedBuffer.Memory.MEM1);
			buffer.CopyFrom(data, 0, 0, SIZE);
		}
		return buffer;
	}
}
