/*
 * Pressing Escape or Home, or an OnClick message, loads a non-empty nextScene through
 * Loading2.LoadLevel, or quits the application when nextScene is null or empty.
 */
using UnityEngine;

public class ExitOnBack : MonoBehaviour {

    public string nextScene;
 
    void Start () 
    {
 
    }
     
    void Update () 
    {
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            if(nextScene != null && !nextScene.Equals(string.Empty))
            {
                Loading2.LoadLevel(nextScene);
            }
            else
            {
                Application.Quit();
            }
        }
    }

	/// <summary>
	/// Uses the same branch as the key check in Update.
	/// </summary>
	void OnClick() 
	{
        if(nextScene != null && !nextScene.Equals(string.Empty))
        {
			Loading2.LoadLevel(nextScene);
        }
		else 
		{
			Application.Quit();
		}
	}

}
