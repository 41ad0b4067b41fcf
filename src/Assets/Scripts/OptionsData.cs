/*
 * Keeps saved options as one unpadded byte block, laid out field by field for marshalling to and
 * from unmanaged memory.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct OptionsData
{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] gamesUnblock; //size -> 32
	
		public byte volumeMusic; //boolean
		public byte volumeSFX; //boolean
		public byte language; // Enum  0->spanish , 1->english , 2->french
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 29)]
		public byte[] option; //size -> optionSize
	
	/// <summary>
	/// The arrays take the lengths passed in, and every field starts at zero.
	/// </summary>
	public OptionsData(int unblock,int optionSize){
		
		gamesUnblock = new byte[unblock];
		
		for(int i = 0; i < gamesUnblock.Length; i++){
			gamesUnblock[i] = 0;
		}
					
		option = new byte[optionSize];
		
		volumeMusic = 0;
		
		volumeSFX = 0;
		
		language = 0;

		gamesUnblock.Initialize();
		option.Initialize();
	}
}
