using UnityEngine.SceneManagement;

public class MySceneManager : ControlsBase<MySceneManager>
{
	public void LoadSceneAsync (string name)
	{
		SceneManager.LoadSceneAsync (name);
	}
}
