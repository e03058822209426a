/*
 * Carries player health between scenes. The object survives scene loads. After each gameplay scene
 * loads, it writes healthValue into the PlayerHealth on the object named Linda and refreshes it.
 * Update flags any visit to game_over, so the next gameplay scene restores the health saved when
 * the earlier scene was entered. Loading the menu or the demo-end scene destroys the holder.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using UnityEngine.SceneManagement;

[Serializable]
public class HealthHolder : MonoBehaviour
{
	public GameObject linda;

	public int healthValue;

	public string wasOnScene;

	public int hadHealth;

	public bool comingBackFromGameOver;

	public virtual void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	public virtual void Update()
	{
		if (SceneManager.GetActiveScene().name == "game_over")
		{
			comingBackFromGameOver = true;
		}
	}

	public virtual void OnEnable()
	{
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}

	public virtual void OnDisable()
	{
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}

	public virtual void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
		bool isTrue = true;
		UnityEngine.Debug.Log("Level Loaded");
		UnityEngine.Debug.Log(scene.name);
		UnityEngine.Debug.Log(mode);
		if (SceneManager.GetActiveScene().name == "main_menu" || SceneManager.GetActiveScene().name == "thanks_for_playing_demo")
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		linda = GameObject.Find("Linda");
		if (SceneManager.GetActiveScene().name != "scene_1_demo" && SceneManager.GetActiveScene().name != "main_menu" && SceneManager.GetActiveScene().name != "game_over" && SceneManager.GetActiveScene().name != "thanks_for_playing_demo")
		{
			wasOnScene = SceneManager.GetActiveScene().name;
			// On a normal entry the current value is saved as the checkpoint. After game over it
			// is left untouched so that the checkpoint can be restored.
			if (!comingBackFromGameOver)
			{
				hadHealth = healthValue;
			}
			if (comingBackFromGameOver == isTrue)
			{
				healthValue = hadHealth;
				comingBackFromGameOver = false;
			}
			((PlayerHealth)linda.GetComponent(typeof(PlayerHealth))).health = healthValue;
			((PlayerHealth)linda.GetComponent(typeof(PlayerHealth))).UpdateHealth();
		}
		print("Scene was loaded...");
	}

	public virtual void Main()
	{
	}
}
