/*
 * Shows a loading text and a timer text at start, keeps the loading text alive across scene loads,
 * loads scene index 1 after about four seconds, and destroys the loading text once that scene has
 * arrived.
 */
using UnityEngine;

[System.Serializable]
public class GameLoader : MonoBehaviour {

  public		TextMesh	loadingTextMesh;
  public		TextMesh	timerTextMesh;

  private		float		timer01;

  public virtual void		Start() {
    DontDestroyOnLoad(loadingTextMesh.gameObject);

    loadingTextMesh.gameObject.SetActive(true);
    timerTextMesh.gameObject.SetActive(true);
  }

  public virtual void		Update() {
    if (timer01 >= 0) timer01 += Time.deltaTime;

    if (timer01 >= 4)	{		// 4 seconds before loading level 1
      // A negative value stops the count for good, because Update only advances it while it is
      // non-negative, so LoadLevel is called once.
      timer01 = -1;
      Application.LoadLevel(1);
    }
  }

  public virtual void		OnLevelWasLoaded(int level) {
    if (level == 1) {	   
      loadingTextMesh.gameObject.SetActive(false);
      Destroy(loadingTextMesh.gameObject);
    }
  }
}
