/*
 * Navigation handlers for a spin screen. Each one loads a scene by its SceneIndex value through
 * the legacy Application scene API. The convertor and shop routes first store the current scene
 * index under the "LastScene" PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinController : MonoBehaviour
{
	[Header ("UI Total Coin")]
	public Text textTotalCoin;
	[Header ("UI Total Gem")]
	public Text textTotalGem;
	[Header ("UI Sword Frame")]
	public Text textSword;

	private void Awake ()
	{
		ShowInfo ();
	}

	public void GetSystemTime ()
	{
	}

	public void ShowInfo ()
	{
	}

	private void OnDestroy ()
	{

	}

	public void ToSelectMap ()
	{
		Application.LoadLevel ((int)SceneIndex.SELECT_LEVEL_SCENE_ID);
	}

	public void ToConvertor ()
	{
		PlayerPrefs.SetInt ("LastScene", Application.loadedLevel);
		Application.LoadLevel ((int)SceneIndex.CONVERTOR_SCENE_ID);
	}

	public void PressYesOption ()
	{
		ToConvertor ();
	}

	public void PressNoOption ()
	{

	}

	public void ToHelp ()
	{
		System.GC.Collect ();
		Application.LoadLevel ((int)SceneIndex.HELP_SCENE_ID);
	}

	/// <summary>
	/// Goes to the same convertor scene as ToConvertor, after a forced garbage collection.
	/// </summary>
	public void ToShop (bool lackCoin)
	{
		System.GC.Collect ();
		PlayerPrefs.SetInt ("LastScene", Application.loadedLevel);
		Application.LoadLevel ((int)SceneIndex.CONVERTOR_SCENE_ID);
	}
}
