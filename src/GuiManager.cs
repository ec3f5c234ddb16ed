using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens and closes the GUI screens: each is a copy of PrefabsList's "Ui/&lt;name&gt;" prefab, kept in
/// opening order under this persistent object; the last one opened is the front screen.
/// </summary>
public class GuiManager : MonoBehaviour
{
	private static GuiManager _instance;

	private List<GameObject> _guis = new List<GameObject>();

	private string _firstGui = string.Empty;

	private string _lastGui = string.Empty;

	private bool _fromIngame;

	public static GuiManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<GuiManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// A screen to open instead of "UiPlay" when the menu loads; MainMenuLoader clears it.
	/// </summary>
	public string FirstGui
	{
		get { return _firstGui; }
		set { _firstGui = value; }
	}

	public string LastGui
	{
		get { return _lastGui; }
		set { _lastGui = value; }
	}

	public bool FromIngame
	{
		get { return _fromIngame; }
		set { _fromIngame = value; }
	}

	/// <summary>
	/// The open screens, front last.
	/// </summary>
	public List<GameObject> Guis
	{
		get
		{
			_guis.RemoveAll(g => g == null);
			return _guis;
		}
	}

	public GameObject AddGui(string pName)
	{
		GameObject gui = (GameObject)Instantiate(PrefabsList.Instance.getGui(pName), transform);
		gui.name = pName;
		_guis.Add(gui);
		return gui;
	}

	/// <summary>
	/// Closes every screen and opens this one.
	/// </summary>
	public GameObject ChangeGui(string pName)
	{
		DestroyAllGui();
		return AddGui(pName);
	}

	public void DestroyGui(string pName)
	{
		foreach (GameObject gui in Guis.ToArray())
		{
			if (gui.name == pName)
			{
				DestroyGui(gui);
			}
		}
	}

	public void DestroyGui(GameObject pGui)
	{
		_guis.Remove(pGui);
		Destroy(pGui);
	}

	public void DestroyAllGui()
	{
		foreach (GameObject gui in Guis.ToArray())
		{
			DestroyGui(gui);
		}
	}

	public bool getIsFrontGui(GameObject pGui)
	{
		return Guis.Count > 0 && _guis[_guis.Count - 1] == pGui;
	}

	/// <summary>
	/// Runs the game while a race is active and holds it otherwise.
	/// </summary>
	public void SetTimeScale(bool pActive)
	{
		Time.timeScale = pActive ? 1f : 0f;
	}

	public void LoadScene(eScenes pScene)
	{
		LoadScene(pScene, null);
	}

	/// <summary>
	/// Loads the scene in the background; the callback runs once it is loaded.
	/// </summary>
	public void LoadScene(eScenes pScene, Action pCallback)
	{
		StartCoroutine(iLoadScene(pScene, pCallback));
	}

	IEnumerator iLoadScene(eScenes pScene, Action pCallback)
	{
		Time.timeScale = 1f;
		yield return SceneManager.LoadSceneAsync(pScene.ToString());
		if (pCallback != null)
		{
			pCallback();
		}
	}
}
