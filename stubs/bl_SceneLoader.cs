// Stand-in for the bl_SceneLoader asset, a loading screen for scene loads: it loads the scene it is given.
using UnityEngine;

public class bl_SceneLoader : MonoBehaviour
{
    public void LoadLevel(string level) => Application.LoadLevel(level);
}
