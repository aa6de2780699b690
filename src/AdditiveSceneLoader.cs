/*
 * Loads the scene named in msz_SceneToLoad additively during Awake, beside those already open;
 * Update and FixedUpdate return early while GameFlowManager reports a pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdditiveSceneLoader : MonoBehaviour {

	public string msz_SceneToLoad;



	protected virtual void Awake()
	{
		SceneManager.LoadScene (msz_SceneToLoad,LoadSceneMode.Additive);
	}

	protected virtual void Start()
	{

	}

	protected virtual void OnDestroy()
	{
		
	}

	protected virtual void Update()
	{
		if (GameFlowManager.IsPaused ()) {return;}



	}

	protected virtual void FixedUpdate()
	{
		if (GameFlowManager.IsPaused ()) {return;}



	}

}
