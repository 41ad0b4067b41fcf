/*
 * Checks, repairs and saves the game's options file and banner file on console storage, and shares
 * the results through the scene's GameOptions object. Start launches verifyDataFiles. That
 * coroutine accepts options.bin only if it is 64 bytes and its CRC check gives all zero bytes, and
 * then deserializes it. Otherwise it applies defaults, handles the error codes and writes a fresh
 * file to /tmp, then moves it home. It then chains into verifyBannerFiles, which compares
 * banner.bin byte for byte with the in-memory banner and rewrites it the same way. Update supplies
 * the A press that the corrupted-data prompt waits for, and saveData reuses the serialize, CRC and
 * temp-then-move write for later saves.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

public class NANDManagement : MonoBehaviour {
	/// <summary>
	/// curFile is used for the file in the home directory; tmpFile is the scratch file in /tmp, so
	/// a file reaches home only through a move after its write succeeds.
	/// </summary>
	private NVFile				curFile = new NVFile();
	private NVFile				tmpFile = new NVFile();
	private MessageContainer 	messageContainer;
    /// <summary>
    /// acceptInput and proceedWithFix form a handshake: the coroutine raises acceptInput, and
    /// Update answers with proceedWithFix on an A press.
    /// </summary>
    private bool			    acceptInput;
	private bool			    proceedWithFix;
	private WiiRemote			remote;
	/// <summary>
	/// Set when the file on storage fails a check and must be rewritten; verifyBannerFiles clears
	/// it before its own checks.
	/// </summary>
	private bool			    replaceData;
	private CRC					crc;
	/// <summary>
	/// Holds the 64 bytes read in verifyDataFiles until the keep branch deserializes them.
	/// </summary>
	private AlignedBuffer		alignedBuffer;
	private GameOptions			gameOptionsRef;
	public	bool				isSaving;
	
	// Use this for initialization
	void Start () {
		gameOptionsRef = (GameOptions)FindObjectOfType( typeof(GameOptions) );
		messageContainer = (MessageContainer)FindObjectOfType( typeof(MessageContainer) );
		// The CRC component must exist before the coroutine starts, because the first verification
		// already calls crc.GetCRC.
		this.gameObject.AddComponent( typeof(CRC) );
		crc = (CRC)GetComponent( typeof(CRC) );
		StartCoroutine( verifyDataFiles() );
	}
	
	IEnumerator verifyDataFiles()
	{
		// Every path through the body ends in yield break, so the loop body runs only once.
		while( true )
		{
			yield return curFile.Open(NVDirectory.home + "/options.bin", Access.Read | Access.Write);
			
			if( curFile.success )
			{
	            yield return curFile.GetLength();
				
                if( curFile.length != 64 )
                {
                    replaceData = true;
                    yield return new WaitForSeconds( 2f );
                }
                else
                {
                    alignedBuffer = new AlignedBuffer( 64, AlignedBuffer.Memory.MEM1);
                    yield return curFile.Read( alignedBuffer, alignedBuffer.length );

					byte[] data = new byte[alignedBuffer.length];
					alignedBuffer.CopyTo(data, 0, alignedBuffer.length);
					byte[] calculatedCRC;
					
                    // The CRC is run over all 64 bytes, stored checksum included; the file passes
                    // only if every returned byte is zero.
                    calculatedCRC = crc.GetCRC(data, false);
					for( int i = 0; i < calculatedCRC.Length; i++)
					{
						if( calculatedCRC[i] != 0)
						{
							yield return new WaitForSeconds( 2f );
							replaceData = true;
							break;
						}
					}
                }
			}
			
			{
	            // Defaults go into dataGames on both branches: the rewrite path serializes them,
	            // and the keep path overwrites them at deserialization.
	            SetDefaultDataValues();//It is ALWAYS important for this method to get called
				if( !curFile.success || replaceData)
				{
					// Raised before the write, so other code can go on with the default values
					// while saving proceeds.
					gameOptionsRef.readDataDone = true;
					
					if(messageContainer)
					{
						messageContainer.curMessage = ChavoMessageType.SavingData;
					}
					yield return new WaitForSeconds( 2f );
				
					NVSystem sys = new NVSystem();	
					// Each of these result codes leaves for the message scene and ends the
					// coroutine, so the banner check and initializationProcessDone never run on
					// those paths.
					if( curFile.result == Result.NOT_FOUND )
					{
						sys.Dispose();
						GoToMessageScene(ChavoMessageType.Corrupt);
						yield break;
					}
				
					if( curFile.result == Result.AGAIN || curFile.result == Result.FAILURE )
					{
						sys.Dispose();
						GoToMessageScene(ChavoMessageType.Busy_AllocFailed);
						yield break;
					}
				
					if( curFile.result == Result.INTERNAL )
					{
						sys.Dispose();
						GoToMessageScene(ChavoMessageType.Unknown);
						yield break;
					}
				
					// A corrupt or mismatched file is only replaced after the player confirms the
					// DataCorrupted message.
					if( curFile.result == Result.FORMAT || curFile.result == Result.BROKEN || replaceData ) 
					{
						if(messageContainer)
						{
							messageContainer.curMessage = ChavoMessageType.DataCorrupted;
						}
						
						acceptInput = true;
						// Yields a frame at a time until Update sees A while acceptInput is set.
						while( !proceedWithFix )
						{
							yield return new WaitForSeconds( 0f );
						}
				
						// Cleared so any later prompt needs a fresh press.
						proceedWithFix = false;
						if(messageContainer)
						{
							messageContainer.curMessage = ChavoMessageType.None;
						}
					}
				
					if( replaceData )
					{
	                    // The open handle is closed before deletion; deleting banner.bin as well
	                    // makes verifyBannerFiles find it missing and write a new one.
	                    yield return curFile.Close();

	                    yield return sys.Delete( NVDirectory.home + "/options.bin" );
	                    yield return sys.Delete( NVDirectory.home + "/banner.bin" );
					}

                    yield return sys.Check( 5, 2 );

                    // Only the listed flags abort with a message; any other nonzero flag falls
                    // through to the write.
                    if( sys.checkResult != 0)
                    {
                        if( sys.TestCheckResult( CheckResult.NO_SPACE ) || sys.TestCheckResult( CheckResult.NEED_REPAIR ) )
                        {
                            sys.Dispose();
                            GoToMessageScene(ChavoMessageType.NotEnoughBlocks);
                            yield break;
                        }
                        else if( sys.TestCheckResult( CheckResult.NO_RESOURCE ) || sys.TestCheckResult( CheckResult.DAMAGE ) )
                        {
                            sys.Dispose();
                            GoToMessageScene(ChavoMessageType.NotEnoughInodes);
                            yield break;
                        }
                    }

					yield return tmpFile.Create("/tmp/options.bin", 0x0034, 0x00);
	            		
                    if( !tmpFile.success )
                    {
                        sys.Dispose();
                        yield break;
                    }

                    // The serialized record takes its size from Marshal.SizeOf, so OptionsData
                    // must marshal to 64 bytes to pass the length check on the next start.
                    byte[] writeBuffer = RawSerialize( gameOptionsRef.dataGames );
                    byte[] posCRC = crc.GetCRC( writeBuffer, true );
                    // The CRC bytes overwrite the record from offset 60 on; a four-byte result
                    // fills bytes 60 to 63 of the 64.
                    for( int i = 0; i < posCRC.Length; i++ )
                    {
                        writeBuffer[60 + i] = posCRC[i];
                    }

                    alignedBuffer = new AlignedBuffer( writeBuffer.Length, AlignedBuffer.Memory.MEM1 );
                    alignedBuffer.CopyFrom( writeBuffer, 0, 0, writeBuffer.Length );
                    // The file just created is opened again before it can be written.
                    yield return tmpFile.Open("/tmp/options.bin", Access.Read | Access.Write);
                    yield return tmpFile.Write( alignedBuffer, alignedBuffer.length );

                    if( tmpFile.success )
                    { 
                        yield return tmpFile.Close();

                        NVSystem sys2 = new NVSystem();
                        yield return sys2.Move( "/tmp/options.bin", NVDirectory.home );
                        if( !sys2.success )
                        {
                            sys2.Dispose();
                            yield break;
                        }

                        sys2.Dispose();
                    }
				}
				else
				{
					// Keep branch: the buffer read during the checks is turned back into
					// OptionsData.
					byte[] byteResult = new byte[alignedBuffer.length];
					alignedBuffer.CopyTo(byteResult, 0, alignedBuffer.length);
					gameOptionsRef.dataGames = (OptionsData)RawDeserialize(byteResult);
					
                    yield return curFile.Close();
					gameOptionsRef.readDataDone = true;
                }

				// The banner check starts only after the options file has been kept or rewritten.
				StartCoroutine( verifyBannerFiles() );
				yield break;
			}
		}
	}
	
	IEnumerator verifyBannerFiles()
	{
		while( true )
		{
			// Clears any flag left over from the options check.
			replaceData = false;
			yield return curFile.Open(NVDirectory.home + "/banner.bin", Access.Read | Access.Write);

			if( curFile.success )
			{
	            yield return curFile.GetLength();
				
                if( curFile.length != 61600 )
                {
                    replaceData = true;
					yield return new WaitForSeconds( 2f );
                }
                else
                {
					// A 61600-byte file still has to match the in-memory banner; the first
					// differing byte marks it for rewrite.
					AlignedBuffer localBuffer = gameOptionsRef.bannerObject.GetBuffer();

                    AlignedBuffer readBuffer = new AlignedBuffer(localBuffer.length, AlignedBuffer.Memory.MEM1);
                    yield return curFile.Read(readBuffer, localBuffer.length);

					byte[] data = new byte[localBuffer.length];
					byte[] compareTo = new byte[localBuffer.length];
					readBuffer.CopyTo(data, 0, localBuffer.length);
					localBuffer.CopyTo(compareTo, 0, localBuffer.length);
					
					for (uint i = 0; i < (data.Length); i++) 
					{
						if(data[i] != compareTo[i]) 
						{
							yield return new WaitForSeconds( 2f );
							replaceData = true;
							break;
						}
					}
                }

				yield return curFile.Close();
			}

			{
				// Rewrites when the comparison failed or the file could not be opened.
				if( replaceData || !curFile.success )
				{
					//It is absolutely important that the save icon be displayed on replace!
					if(messageContainer)
					{
						messageContainer.curMessage = ChavoMessageType.SavingData;
					}
					
					yield return new WaitForSeconds( 2f );
					
					// An existing temp file is reused; only if opening fails is it created and
					// opened again.
					yield return tmpFile.Open("/tmp/banner.bin", Access.Read | Access.Write);
					if(!tmpFile.success)
					{
						yield return tmpFile.Create("/tmp/banner.bin", 0x0034, 0x00);
						yield return tmpFile.Open("/tmp/banner.bin", Access.Read | Access.Write);
					}

					AlignedBuffer localBuffer = gameOptionsRef.bannerObject.GetBuffer();
					yield return tmpFile.Write( localBuffer, localBuffer.length );

					if( tmpFile.success )
					{ 
						yield return tmpFile.Close();
						
						NVSystem sys2 = new NVSystem();
						yield return sys2.Move( "/tmp/banner.bin", NVDirectory.home );
						if( !sys2.success )
						{
							sys2.Dispose();
							yield break;
						}
						else
						{
							sys2.Dispose();
						}
					}
				}
			}

			// SavingData is cleared only if it is still the current message, so a message set
			// meanwhile stays.
			yield return new WaitForSeconds( 1f );
			if(messageContainer)
			{
				if (messageContainer.curMessage == ChavoMessageType.SavingData)
					messageContainer.curMessage = ChavoMessageType.None;
			}

			// This is the only place the flag is set, so any early exit above leaves it unset.
			gameOptionsRef.initializationProcessDone = true;
			yield break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only controller 0 is read, and A counts only while a prompt waits; acceptInput is
		// cleared at once, so a held button gives one confirmation.
		remote =  WiiInput.GetControllerState( 0 );
		if( acceptInput && remote.GetButton(WiiButton.A))
		{
			proceedWithFix = true;
			acceptInput = false;
		}
	}
    /// <summary>
    /// Clears all 30 unlock slots, then unlocks slots 1, 7, 11, 23 and 27. Both volumes go to 10
    /// and option entries 25 to 28 to 0. Language is 1 when the console is set to English and 0
    /// otherwise.
    /// </summary>
    void SetDefaultDataValues()
    {
		//Reset games unblock list
		for(byte i=0; i<30; i++)
		{
        	gameOptionsRef.dataGames.gamesUnblock[i] = 0;
        }
		
		//So far, the following minigames are unlocked by default
		gameOptionsRef.dataGames.gamesUnblock[1] = 1;
		gameOptionsRef.dataGames.gamesUnblock[7] = 1;
		gameOptionsRef.dataGames.gamesUnblock[11] = 1;
		gameOptionsRef.dataGames.gamesUnblock[23] = 1;
		gameOptionsRef.dataGames.gamesUnblock[27] = 1;

		//Set default values for all data except the minigames unlock
        gameOptionsRef.dataGames.volumeMusic = 10;
        gameOptionsRef.dataGames.volumeSFX = 10;
        gameOptionsRef.dataGames.language = 0;
        if( WiiConsoleSettings.language == WiiConsoleSettings.Language.ENGLISH )
            gameOptionsRef.dataGames.language = 1;

        gameOptionsRef.dataGames.option[25] = 0;
        gameOptionsRef.dataGames.option[26] = 0;
        gameOptionsRef.dataGames.option[27] = 0;
        gameOptionsRef.dataGames.option[28] = 0;
    }

	/// <summary>
	/// Stores the message, pauses all audio, then loads MessageScene; every error exit in the
	/// coroutines goes through here.
	/// </summary>
	void GoToMessageScene(ChavoMessageType messageToBeDisplayed)
	{
		messageContainer.curMessage = messageToBeDisplayed;
        AudioListener.pause = true;
		Application.LoadLevel("MessageScene");
	}

	//These next 2 functions are used for serialization and they are mandatory for the SAVE/OPTIONS code to work right.
    //This means that they MUST NOT get called in any other part of the game or data corruption will occur!
    public static byte[] RawSerialize(object anything) 
	{
	    // Copies the struct into unmanaged memory in its marshaled layout, then copies those bytes
	    // out and frees the memory.
	    int rawSize = Marshal.SizeOf(anything);
	    IntPtr buffer = Marshal.AllocHGlobal(rawSize);
	    Marshal.StructureToPtr(anything, buffer, false);
	    byte[] rawDatas = new byte[rawSize];
	    Marshal.Copy(buffer, rawDatas, 0, rawSize);
	    Marshal.FreeHGlobal(buffer);
	    return rawDatas;
	}
		
    /// <summary>
    /// Copies Marshal.SizeOf(OptionsData) bytes from rawData, so rawData must be at least that
    /// long; the result is a fresh boxed struct.
    /// </summary>
    public object RawDeserialize(byte[] rawData)
    {
        object anything = new object();
        IntPtr pnt = Marshal.AllocHGlobal(Marshal.SizeOf(gameOptionsRef.dataGames.GetType()));
        Marshal.Copy(rawData, 0, pnt, Marshal.SizeOf(gameOptionsRef.dataGames.GetType()));
        anything = Marshal.PtrToStructure(pnt, gameOptionsRef.dataGames.GetType());
        Marshal.FreeHGlobal(pnt);
        return anything;
	}	
	
	/// <summary>
	/// isSaving stays true until saveDataFile finishes; the message container is looked up again
	/// instead of using the one found in Start.
	/// </summary>
	public void saveData(OptionsData data)
	{
		isSaving = true;
		
		messageContainer = (MessageContainer)FindObjectOfType( typeof(MessageContainer) );
		if(messageContainer)
		{
			messageContainer.curMessage = ChavoMessageType.SavingData;
		}
		StartCoroutine( saveDataFile( data ) );
	}
	
	/// <summary>
	/// Unlike startup, this path deletes nothing first, and it reuses /tmp/options.bin if it can be
	/// opened.
	/// </summary>
	IEnumerator saveDataFile(OptionsData data)
	{
		byte[] writeBuffer = RawSerialize( data );
		byte[] posCRC = crc.GetCRC( writeBuffer, true );
		for( int i = 0; i < posCRC.Length; i++ )
		{
			writeBuffer[60 + i] = posCRC[i];
		}
		
		alignedBuffer = new AlignedBuffer( writeBuffer.Length, AlignedBuffer.Memory.MEM1 );
		alignedBuffer.CopyFrom( writeBuffer, 0, 0, writeBuffer.Length );
		yield return tmpFile.Open("/tmp/options.bin", Access.Read | Access.Write);
		if(!tmpFile.success)
		{
			yield return tmpFile.Create("/tmp/options.bin", 0x0034, 0x00);
			yield return tmpFile.Open("/tmp/options.bin", Access.Read | Access.Write);
		}

		yield return tmpFile.Write( alignedBuffer, alignedBuffer.length );
		
		if( tmpFile.success )
		{ 
            yield return tmpFile.Close();

			NVSystem sys = new NVSystem();
            yield return sys.Move("/tmp/options.bin", NVDirectory.home);
            // A failed move ends here, so isSaving stays true and the SavingData message stays
            // shown.
            if(!sys.success)
            {
				sys.Dispose();
				yield break;
        	}
			
			sys.Dispose();
		}
		yield return new WaitForSeconds(1);
		isSaving = false;
			if(messageContainer)
			{
		            messageContainer.curMessage = ChavoMessageType.None;
			}
	}
}
