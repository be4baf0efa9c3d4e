using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Resources = UnityEngine.Resources;

// make progress tracking code configurable from the outside
[System.Serializable]
public class Level
{
	public string name;										//name of the level
	public string[] sceneNames;								//numbered names for each of the scenes in a given level
	/// <summary>
	/// Index into sceneNames.
	/// </summary>
	private int currentScene = 0;							//how many scenes we've progressed through

	//return the name of the next scene
	public string GetNextScene(){
		// Advances before reading. It requires that the current scene is not the last one, or the
		// index passes the array end.
		currentScene += 1;
		return sceneNames[currentScene];
	}

	//returns name of the scene we currently have open
	public string CurrentScene(){
		return sceneNames[currentScene];
	}

	public void setCurrent(string scene){

		// IndexOf returns -1 when the scene isn't listed.
		currentScene = Array.IndexOf(sceneNames,scene);

	}

}

public class ProgressManager : SingletonScript<ProgressManager> {
	public Level[] levels;									//array of levels in the game
	Level currentLevel;										//the level that we're currently on
	
	public void Start() {
		//identify the scene we have loaded
		String sceneLoaded = Application.loadedLevelName;
		//iterate through the levels and check the scenes contained in them to find our level
		foreach (Level level in levels) {
			foreach (String scene in level.sceneNames) {
				if (sceneLoaded == scene) {
					currentLevel = level;
					level.setCurrent(scene);
				}
			}
		}

		// Stays null when the loaded scene belongs to no level. PuzzleCompleted relies on a level
		// having been found here.
		if (currentLevel == null){
			return;
		}

		Debug.Log("Current level identified as " + currentLevel.name + " with puzzle scene: "+currentLevel.CurrentScene());

}

	public void PuzzleCompleted() {
		Debug.Log ("You have completed this puzzle!");
		// After a level's last scene the next level starts from its first (the first level after
		// the last); setCurrent(null) leaves the index at -1, so GetNextScene reads scene 0.
		if (currentLevel.CurrentScene() == currentLevel.sceneNames[currentLevel.sceneNames.Length - 1]) {
			currentLevel = levels[(Array.IndexOf(levels, currentLevel) + 1) % levels.Length];
			currentLevel.setCurrent(null);
		}
		string nextScene = currentLevel.GetNextScene();
		Debug.Log("Next scene is "+nextScene);
		Application.LoadLevel(nextScene);
	}
}
