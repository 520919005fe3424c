using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Stage selection: shows locked or unlocked stages, buys unlocks with coins, and loads the fight,
/// the store or fighter selection.
/// </summary>
public class StageSelect : MonoBehaviour {

	//fondos de pelea y los escenarios
	//persianas A Coral B Lluvia C Noche D Nubes E Palm F Sakura G Snow H Slash
	public string nextScene = "";
	/// <summary>
	/// All the per-stage arrays share one index. Stage IDs are 1-based, so stage N uses index N-1.
	/// </summary>
	public bool[] levelUnlocked = new bool[8];
	public string[] levelName = new string[8];
	public Button[] levelButton = new Button[8];
	public Sprite[]	levelSprite = new Sprite[8];
	public Sprite[]	levelSpriteLocked = new Sprite[8];
	public int[]	levelPrice = new int[8];


	public AudioClip sndStart;
	public AudioClip sndClick;
	public AudioClip sndClickFail;
	public AudioClip sndUnblock;
	public AudioSource sfxSource;          //Drag a reference to the audio source which will play the sound effects.
	public AudioSource musicSource;        //Drag a reference to the audio source which will play the music.

	private bool exitMode = false;
	private AsyncOperation async = null; // When assigned, load is in progress.

	private int idStageSelected = 1;
	private int IdUnblockStage = 1;


	public GameObject CanvasDialogLoading;
	public GameObject CanvasDialogBlocked;


	public GameObject btnIniciar;
	public GameObject btnComprar;

	//datos del personaje para mostrarlos en la pantalla

	public Image ImagenStage;
	public Text TxtNombreStage;
	public Text TextoPrecioDesbloqueo;

	//recompensas
	private int cantMonedas;
	public Button btnMonedas;

	// Use this for initialization
	void Start () {
		
		if (CanvasDialogLoading != null) {
			CanvasDialogLoading.SetActive (false);
		}

		if (CanvasDialogBlocked != null) {
			CanvasDialogBlocked.SetActive (false);
		}

		//manejo de niveles desbloqueados
		InitValidationLocked ();
		// This hides only the lock image. Whether stage 1 can be started still follows
		// levelUnlocked[0].
		levelButton [0].transform.Find ("ImgBlock1").gameObject.SetActive (false);// hago visible el stage 1 porque siempre es visible
		idStageSelected = 1;
		ClickStageButton (idStageSelected);

		cantMonedas = PlayerPrefs.GetInt ("Monedas", 10);
		btnMonedas.transform.Find ("Text").GetComponentInChildren<Text> ().text = " " + cantMonedas;
	}
	
	// Update is called once per frame
	void Update () {


		if (async != null) {
			CanvasDialogLoading.SetActive (true);
		}
	}

	/// <summary>
	/// This copies the global flags into the local array, so the global array must not be longer
	/// than levelUnlocked. The lock images are then set for each entry of levelName, so levelButton
	/// needs at least that many buttons.
	/// </summary>
	void InitValidationLocked () {

		for(int i = 0; i <= (DGlobal.Instance.levelUnlocked.Length-1); i++) {
			levelUnlocked [i] = DGlobal.Instance.levelUnlocked [i];
		}


		for(int i = 0; i <= (levelName.Length-1);  i++ ) {
			if (levelUnlocked [i]) { //Si el personaje esta desbloqueado, Quito el candado
				levelButton [i].transform.Find ("ImgBlock1").gameObject.SetActive (false);
			} else { //sino lo bloqueo
				levelButton [i].transform.Find ("ImgBlock1").gameObject.SetActive (true);
			}
		}

	}


	public void CoinButton(){
		try{
			DGlobal.Instance.returnScene = "SelectStage";
			PlaySingle (sndClick);
			nextScene = "Store";
			StartCoroutine ("ExecuteLoadLevel");
		}catch(Exception e){
			Debug.Log (e.ToString ());
			exitMode = false;
		}
	}

	public void GameStartButton(){
		try{
			PlaySingle (sndClickFail);
			nextScene = "Boxeo";
			StartCoroutine ("ExecuteLoadLevel");
		}catch(Exception e){
			Debug.Log (e.ToString ());
			exitMode = false;
		}
	}

	IEnumerator ExecuteLoadLevel() {
		// The 1.1 s wait lets the click sound play first. async stays null until then, so the
		// loading dialog appears only when the load begins.
		yield return new WaitForSeconds (1.1f);
		async = SceneManager.LoadSceneAsync(nextScene); 
		yield return async;
	}

	public void BacktButton(){
		try{
			PlaySingle (sndClickFail);
			nextScene = "SelectFighter";
			StartCoroutine ("ExecuteLoadLevel");
		}catch(Exception e){
			Debug.Log (e.ToString ());
		}
	}



	//Seleccion de botton y escenario

	public void ClickStageButton (int levelID) {
		try{

			// An ID outside 1 to 8 throws here, and the exception is only logged.
			if (levelUnlocked[levelID-1]) {
				DGlobal.Instance.nextLevelBackground = levelSprite [(levelID - 1)];
				btnIniciar.SetActive (true);
				btnComprar.SetActive (false);
				ImagenStage.sprite = levelSprite [(levelID - 1)];
				TxtNombreStage.text = levelName [(levelID - 1)];
				PlaySingle (sndClick);
			} else {
				// Remembered so that comprarStage unlocks the stage last shown as locked.
				IdUnblockStage = levelID;
				btnIniciar.SetActive (false);
				btnComprar.SetActive (true);
				ImagenStage.sprite = levelSpriteLocked [(levelID - 1)];
				TxtNombreStage.text = " Escenario bloqueado ";
				PlaySingle (sndClickFail);

				TextoPrecioDesbloqueo.text = "" + levelPrice [(levelID - 1)];

				// A balance equal to the price is enough. Below it, the buy button is both
				// disabled and made non-interactable.
				if (cantMonedas < levelPrice [(levelID - 1)]) {
					// no cuenta con monedas deshabilito el destrabe
					CanvasDialogBlocked.transform.Find ("btnComprarPersonaje").GetComponentInChildren<Button>().enabled = false;
					CanvasDialogBlocked.transform.Find ("btnComprarPersonaje").GetComponentInChildren<Button>().interactable = false;
					CanvasDialogBlocked.transform.Find ("TextoSinMonedas").GetComponentInChildren<Text>().text = "No cuenta con suficientes monedas";
				} else {
					// cuenta con todas las monedas
					CanvasDialogBlocked.transform.Find ("btnComprarPersonaje").GetComponentInChildren<Button>().enabled = true;
					CanvasDialogBlocked.transform.Find ("btnComprarPersonaje").GetComponentInChildren<Button>().interactable = true;
					CanvasDialogBlocked.transform.Find ("TextoSinMonedas").GetComponentInChildren<Text>().text = "";
				}
			}
		}catch(Exception e){
			Debug.Log (e.ToString ());
			exitMode = false;
		}
	}

	public void MostrarDialogoBloqueado(){
		CanvasDialogBlocked.SetActive (true);
	}

	public void OcultarDialogoBloqueado(){
		CanvasDialogBlocked.SetActive (false);
	}

	public void iniciarJuego () {
		try{
			PlaySingle (sndStart);
			nextScene = "Boxeo";
			StartCoroutine ("ExecuteLoadLevel");
		}catch(Exception e){
			Debug.Log (e.ToString ());
			exitMode = false;
		}
	}

	/// <summary>
	/// Only the buy button's state set in ClickStageButton limits purchases to the current balance.
	/// No balance check is made here.
	/// </summary>
	public void comprarStage() {
		idStageSelected = IdUnblockStage;
		CanvasDialogBlocked.SetActive (false);
		levelUnlocked [(IdUnblockStage-1)] = true;
		DGlobal.Instance.levelUnlocked [(IdUnblockStage - 1)] = true;
		// Locks are refreshed before reselecting, so the now-unlocked stage is shown with the
		// start button.
		InitValidationLocked ();
		ClickStageButton (idStageSelected);
		btnIniciar.SetActive (true);
		btnComprar.SetActive (false);
		// PlaySingle swaps the clip on a single source, so this replaces the click that
		// ClickStageButton just played.
		PlaySingle (sndUnblock);
		// The key uses the 0-based index, so stage 3 is "Stage2". A stored 1 means the stage was
		// bought before, so it is unlocked again without charging.
		if (PlayerPrefs.GetInt ("Stage" + (IdUnblockStage - 1), 0) == 1) {
			// ya la pago una vez habilito pero sin restar al usuario el precio				
			DGlobal.Instance.levelUnlocked [(idStageSelected - 1)] = true;

		} else {
			PlayerPrefs.SetInt ("Stage" + (idStageSelected - 1), 1);
			DGlobal.Instance.levelUnlocked [(idStageSelected - 1)] = true;
			// For example, 50 coins and a price of 30 leaves 20 saved and shown.
			int monedas = PlayerPrefs.GetInt ("Monedas", 10);
			int cost = levelPrice [(idStageSelected - 1)];
			monedas = monedas - cost;
			PlayerPrefs.SetInt ("Monedas", monedas);
			cantMonedas = monedas;
			//actualiza el boton 
			btnMonedas.transform.Find ("Text").GetComponentInChildren<Text> ().text = " " + monedas;
		}

	}


	private void PlaySingle(AudioClip clip){
		try{
			sfxSource.clip = clip;
			sfxSource.Play ();
		}catch(Exception e){
			Debug.Log (e.ToString ());
		}
	}



}
