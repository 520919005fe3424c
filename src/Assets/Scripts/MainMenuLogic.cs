/*
 * Runs the main menu. Start hides the exit, loading and ads dialogs, shows the saved coin count on
 * the coin button, and rebuilds the shared enemy-unlock flags from PlayerPrefs. Each frame, Update
 * shows the loading dialog once a scene load has started, toggles the exit dialog on Escape, and
 * shows the gift button only while an ad is ready. GotoScene and CoinButton both load whatever
 * nextScene holds through ExecuteLoadLevel. A fully watched rewarded ad adds 20 coins to the
 * stored balance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;



public class MainMenuLogic : MonoBehaviour {

	public string nextScene = "GameScene";
	public AudioClip sndStart;
	public AudioClip sfx_OFF;
	public AudioClip sfx_ON;
	public AudioClip sndClick;

	public AudioSource sfxSource;          //Drag a reference to the audio source which will play the sound effects.
	public AudioSource musicSource;        //Drag a reference to the audio source which will play the music.

	private AsyncOperation async = null; // When assigned, load is in progress.


	public GameObject CanvasDialogExit;
	public GameObject CanvasDialogLoading;
	public GameObject CanvasDialogAds;

	/// <summary>
	/// Tracks whether the exit dialog is open, so Escape closes it when true and opens it when
	/// false.
	/// </summary>
	private bool exitMode = false;
	
	public Text textoDebug;

	//recompensas
	private int cantMonedas;

	public Button btnMonedas;
	public Button btnRegalo;
	

	void Start () {

		if (CanvasDialogExit != null) {
			CanvasDialogExit.SetActive (false);
		}

		if (CanvasDialogLoading != null) {
			CanvasDialogLoading.SetActive (false);
		}
		if (CanvasDialogAds != null) {
			CanvasDialogAds.SetActive (false);
		}

		// A missing key yields 10 coins, the same default HandleShowResult uses when adding the
		// reward.
		cantMonedas = PlayerPrefs.GetInt ("Monedas", 10);
		btnMonedas.transform.Find ("Text").GetComponentInChildren<Text> ().text = " " + cantMonedas;

		textoDebug.text = "";

		// Creates a fresh array of 8 each time the menu starts; the literal values are then partly
		// overwritten by validacionPersonajesGlobales.
		DGlobal.Instance.enemyUnlocked = new bool[8];
		DGlobal.Instance.enemyUnlocked [0] = true;
		DGlobal.Instance.enemyUnlocked [1] = true;
		DGlobal.Instance.enemyUnlocked [2] = true;
		DGlobal.Instance.enemyUnlocked [3] = false;
		DGlobal.Instance.enemyUnlocked [4] = false;
		DGlobal.Instance.enemyUnlocked [5] = false;
		DGlobal.Instance.enemyUnlocked [6] = false;
		DGlobal.Instance.enemyUnlocked [7] = false;
		validacionPersonajesGlobales ();
	}
	
	// Update is called once per frame
	void Update () {


		if (async != null) {
			CanvasDialogLoading.SetActive (true);
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (exitMode) {
				OcultarDialogoSalir ();
			} else {
				MostrarDialogoSalir ();
			}
		}


		// IsReady with no argument checks the default placement, not "rewardedVideo". While it is
		// not ready, the early return hides the gift button and clears the hint text every frame.
		if (!Advertisement.IsReady ()) {
			Debug.Log ("Ads not ready for default placement");
			btnRegalo.gameObject.SetActive (false);
			textoDebug.text = "";
			return;
		}
		btnRegalo.gameObject.SetActive (true);
		textoDebug.text = "Gana 20 monedas gratis";
	}

	void validacionPersonajesGlobales () {
		// The loop starts at index 2, so only indices 0 and 1 keep their literal true. Index 2 and
		// up come from "Enemy" keys, for example Enemy5 = 1 unlocks index 5 and Enemy2 missing
		// sets index 2 to false.
		for (int i = 2; i <= (DGlobal.Instance.enemyUnlocked.Length-1); i++) {
			if (PlayerPrefs.GetInt ("Enemy" + i, 0) == 1) {
				DGlobal.Instance.enemyUnlocked [i] = true;

			} else {
				DGlobal.Instance.enemyUnlocked [i] = false;
			}
		}
	}


	public void MostrarDialogoSalir ()
	{
		try{
			exitMode = true;
			PlaySingle (sfx_OFF);
			CanvasDialogExit.SetActive (true);
		}catch(Exception e){
			Debug.Log (e.ToString ());
			// Resets the flag so the next Escape press tries to open the dialog again.
			exitMode = false;
		}
	}

	public void OcultarDialogoSalir ()
	{
		try{
			PlaySingle (sfx_ON);
			exitMode = false;
			CanvasDialogExit.SetActive (false);
		}catch(Exception e){
			Debug.Log (e.ToString ());
			exitMode = false;
		}
	}

	public void GotoScene() {
		PlaySingle (sndStart);
		musicSource.Stop ();
		StartCoroutine ("ExecuteLoadLevel");
	}

	IEnumerator ExecuteLoadLevel() {
		// Once async is set, Update keeps the loading dialog active until this scene replaces the
		// menu.
		async = SceneManager.LoadSceneAsync(nextScene);
		yield return async;

	}

	public void Salir(){
		try{
			OcultarDialogoSalir();
			Application.Quit();
		}catch(Exception e){
			Debug.LogError (e.ToString ());
		}
	}

	public void CoinButton(){
		try{
			DGlobal.Instance.returnScene = "MainMenu";
			PlaySingle (sndClick);
			// Overwrites nextScene, so a later GotoScene on this object would also load Store.
			nextScene = "Store";
			StartCoroutine ("ExecuteLoadLevel");
		}catch(Exception e){
			Debug.Log (e.ToString ());
			exitMode = false;
		}
	}

	public void PlaySingle(AudioClip clip){
		try{
			sfxSource.clip = clip;
			sfxSource.Play ();
		}catch(Exception e){
			Debug.Log (e.ToString ());
		}
	}

	public void MostrarDialogoRecompensas ()
	{
		try{
			CanvasDialogExit.SetActive (false);
			CanvasDialogLoading.SetActive (false);
			CanvasDialogAds.SetActive (true);
			PlaySingle (sndClick);
		}catch(Exception e){
			Debug.Log (e.ToString ());
		}
	}

	public void OcultarDialogoRecompensas ()
	{
		try{
			CanvasDialogExit.SetActive (false);
			CanvasDialogLoading.SetActive (false);
			CanvasDialogAds.SetActive (false);
			PlaySingle (sfx_OFF);
		}catch(Exception e){
			Debug.Log (e.ToString ());
		}
	}


	public void ShowDefaultAd () {
		if (!Advertisement.IsReady()) {
			
			Debug.Log("Ads not ready for default placement");
			return;
		}
		Advertisement.Show();
	}

	// Shows a rewarded video ad
	public void ShowRewardedAd() {
		if (!Advertisement.IsReady("rewardedVideo")) {
			Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
			return;
		}
		CanvasDialogAds.SetActive (false);
		// HandleShowResult runs when the ad ends, whether it finished, was skipped or failed.
		var options = new ShowOptions { resultCallback = HandleShowResult };

		Advertisement.Show("rewardedVideo", options);
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			int regalo = 20;
			// Reads the stored balance again rather than cantMonedas; for example, a stored 10
			// becomes 30 and is saved before the button text is refreshed.
			int monedas = PlayerPrefs.GetInt ("Monedas", 10);
			monedas = monedas + regalo;
			PlayerPrefs.SetInt ("Monedas", monedas);

			//actualiza el boton 
			cantMonedas = monedas;
			btnMonedas.transform.Find ("Text").GetComponentInChildren<Text> ().text = " " + cantMonedas;
			CanvasDialogAds.SetActive (false);

			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			CanvasDialogAds.SetActive (false);
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			CanvasDialogAds.SetActive (false);
			break;
		}
	}
}
