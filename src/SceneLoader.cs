/*
 * Loads scenes through one coroutine that drops any request made while another load runs. Without
 * gameMasterUI it just waits for the load; with it, a black image fades in while game time slows,
 * then fades out. A load that starts stops GameMaster's timer, when one exists, restarts it
 * afterward and clears the pause flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class SceneLoader : MonoBehaviour
{
	public string savedSceneName;

	public bool gameMasterUI;

	public Image blackFade;
	public TextMeshProUGUI timerText;

	/// <summary>
	/// PauseMenu reads this flag to ignore pausing during a load.
	/// </summary>
	public bool sceneLoading = false;

	public void LoadSceneByName(string sceneName)
	{
		Debug.Log("Attempting to load " + sceneName);

		StartCoroutine(LoadSceneCoroutine(sceneName));
	}

	public void LoadSavedScene()
	{
		StartCoroutine(LoadSceneCoroutine(savedSceneName));
	}

	private IEnumerator LoadSceneCoroutine(string scene)
	{
		if (sceneLoading)
		{
			Debug.Log("Failed to load " + scene + " because sceneLoading is true");
			yield break;
		}

		sceneLoading = true;
		GameMaster.SendOnAreaChange();

		if (GameMaster.instance != null)
			GameMaster.instance.timerOn = false;

		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scene);

		Debug.Log("Loading scene " + scene);

		if (!gameMasterUI)
		{
			while (!asyncLoad.isDone)
			{
				yield return null;
			}
			sceneLoading = false;
		}

		else
		{
			blackFade.gameObject.SetActive(true);

			float loadTime = 0;
			float timeScale = Time.timeScale;
			
			while (!asyncLoad.isDone)
			{
				// The fade follows the larger of load progress and unscaled seconds elapsed, and
				// time scale falls to match: progress 0.3 at 0.5 s gives alpha 0.5 and half speed.
				if (asyncLoad.progress > loadTime)
				{
					blackFade.color = new Color(0, 0, 0, Mathf.Clamp01(asyncLoad.progress));
					Time.timeScale = (1 - Mathf.Clamp01(asyncLoad.progress)) * timeScale;
				}
				else
				{
					blackFade.color = new Color(0, 0, 0, Mathf.Clamp01(loadTime));
					Time.timeScale = (1 - Mathf.Clamp01(loadTime)) * timeScale;
				}
				
				// Unscaled time is used because the scaled clock is being slowed toward 0.
				loadTime += Time.unscaledDeltaTime;
				yield return null;
			}

			// The fade-out starts at loadTime, capped at 1, divided by loadTime: a 0.4 s load
			// starts at full black and clears in 0.4 s, while a 2 s load starts at alpha 0.5 and
			// clears in 1 s.
			float blackProgress = Mathf.Clamp01(loadTime);
			while (blackProgress > 0)
			{
				blackFade.color = new Color(0, 0, 0, Mathf.Clamp01(blackProgress/loadTime));
				Time.timeScale = (1 - Mathf.Clamp01(blackProgress/loadTime)) * timeScale;
				blackProgress -= Time.unscaledDeltaTime;
				yield return null;
			}

			sceneLoading = false;
			Time.timeScale = 1.0f;
			blackFade.gameObject.SetActive(false);

			Debug.Log("Finished Load");
		}
		PauseMenu.isPaused = false;
		if (GameMaster.instance != null)
			GameMaster.instance.timerOn = true;
		sceneLoading = false;
		Debug.Log(sceneLoading);
	}

	public void ReloadScene()
	{

		StartCoroutine(LoadSceneCoroutine(SceneManager.GetActiveScene().name));

	}
}
