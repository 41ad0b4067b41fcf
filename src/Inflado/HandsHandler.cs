/*
 * Shows one of four hand-hint GUI textures, starting two seconds after Start. The choice rests on
 * the level name read once from GameStateMaster and on two InstructionHandler flags read every
 * frame. With neither nunchuck nor hideHands set, the level name picks the horizontal, vertical or
 * dart hint. A name outside those three lists leaves the textures as they were.
 */
using UnityEngine;

public class HandsHandler : MonoBehaviour 
{
	public GUITexture manoDart;
	public GUITexture manoHorizontal;
	public GUITexture manoNunChuck;
	public GUITexture manoVertical;
	
	private InstructionHandler instruction;
	
	private GameStateMaster gameStateMaster;
	bool startTheShow = false;
	
	string lvlName;
	
	void Start () 
	{
		instruction = (InstructionHandler)FindObjectOfType(typeof(InstructionHandler));
		
		gameStateMaster = (GameStateMaster) FindObjectOfType(typeof(GameStateMaster));
		
		
		lvlName = gameStateMaster.levelToBeLoaded;
		// Until StartTheShow runs, Update changes no texture.
		Invoke("StartTheShow", 2f);
	}
	
	void StartTheShow()
	{
		startTheShow = true;
	}
	
	void Update () 
	{
		if (!startTheShow)
			return;
		
		// Read every frame, so a change in the instruction flags takes effect at once.
		bool nunchuck = instruction.nunchuck;
		bool hands = instruction.hideHands;
		if(!nunchuck && !hands){
		if(lvlName=="Animalario"||lvlName=="Barrilancha"||lvlName=="Gallinas"||lvlName=="LaTraes"||lvlName=="Pinata"||lvlName=="Porquiza"||lvlName=="Sumo"||lvlName=="GuerraGlobos"||lvlName=="Sillas"||lvlName=="Wakamole" || lvlName=="Fruits" || lvlName == "CazaTesoros"){
			///Horizontales
			manoDart.enabled = false;
			manoHorizontal.enabled = true;
			manoNunChuck.enabled = false;
			manoVertical.enabled = false;
		}else if(lvlName=="Aros"||lvlName=="Dianas"||lvlName=="Vacas"||lvlName=="Pozole"||lvlName=="Inflado"||lvlName=="FrioCerebral"||lvlName=="Globos"||lvlName=="Pinata2"||lvlName=="Ralnevex"||lvlName=="CanonRuso"||lvlName=="Tendedero"||lvlName=="Futbolito"||lvlName=="Panes"||lvlName=="EncuentraLaBolita"||lvlName=="Lince" ||lvlName == "SaltaLaCuerda" || lvlName == "CuerdaFinal"){
			//Verticales
			manoDart.enabled = false;
			manoHorizontal.enabled = false;
			manoNunChuck.enabled = false;
			manoVertical.enabled = true;
		}else if(lvlName=="Dardos"||lvlName == "Avion"){
			//Manos Dardo
			manoDart.enabled = true;
			manoHorizontal.enabled = false;
			manoNunChuck.enabled = false;
			manoVertical.enabled = false;
   		}
		}else{
		// This branch is reached when nunchuck or hideHands is set: with hideHands clear the
		// nunchuk hint shows, and with hideHands set all four hints are hidden.
		if(!hands){
			//mano nunchuk
			manoDart.enabled = false;
			manoHorizontal.enabled = false;
			manoNunChuck.enabled = true;
			manoVertical.enabled = false;
		}else{
			//no mostrar
			manoDart.enabled = false;
			manoHorizontal.enabled = false;
			manoNunChuck.enabled = false;
			manoVertical.enabled = false;
		}
		}
		
	}
}
