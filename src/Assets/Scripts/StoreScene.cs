/*
 * Runs a store screen: on start it reads the scene to return to from DGlobal and the saved coin
 * count, and shows the count. The back button plays sounds, waits, then loads the return scene
 * asynchronously. Exceptions are logged instead of thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class StoreScene : MonoBehaviour
{
	public AudioClip sndStart;
	public AudioClip sndClick;
	public AudioClip sndClickFail;
	public AudioClip sndUnblock;

	public AudioSource sfxSource;
	public AudioSource musicSource;

	public string nextScene;
	private bool exitMode;
	private AsyncOperation async;
	private int cantMonedas;

	public Text txtMonedas;
	public Text txtTitulo;

	void Start()
	{
		try
		{
			nextScene = DGlobal.Instance.returnScene;
			// With no saved "Monedas" key, the player starts with 10 coins.
			cantMonedas = PlayerPrefs.GetInt("Monedas",10);
			txtMonedas.text = " " + cantMonedas;
		}
		catch (Exception e)
		{
			Debug.Log(e.ToString());
			// Any exception above resets the target to MainMenu, even one thrown after returnScene
			// was read.
			nextScene = "MainMenu";
		}
	}
	
	void Update()
	{
	}

	public void BacktButton()
	{
		try
		{
			PlaySingle(sndClickFail);
			StartCoroutine("ExecuteLoadLevel");
		}
		catch (Exception e)
		{
			Debug.Log(e.ToString());
			exitMode = false;
		}
	}

	private IEnumerator ExecuteLoadLevel()
	{
		PlaySingle(sndStart);
		// Waiting 1.1 seconds gives the start sound time to play before the scene switches.
		yield return new WaitForSeconds (1.1f);
		async = SceneManager.LoadSceneAsync (nextScene);
		yield return async;
	}

	void PlaySingle(AudioClip clip)
    {
		try
		{
			// One shared source plays every effect, so each call replaces the clip and cuts off
			// any sound still playing.
			sfxSource.clip = clip;
			sfxSource.Play();
		}
		catch (Exception e)
		{
			Debug.Log(e.ToString());
		}
	}

}
