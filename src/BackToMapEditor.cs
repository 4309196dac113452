/*
 * Draws a "Back To Editor" button in the top-left corner, on Windows editor and player builds
 * only, that loads the MapEditor scene when pressed while no scene load is in progress. On
 * destruction it cancels all tweens and despawns pooled objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BackToMapEditor : MonoBehaviour 
{
    public BackToMapEditor()
    {
    }

    void Awake()
    {
    }
	
    void OnGUI() {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
            GUIStyle guiStyle = new GUIStyle("button") { fontSize = 16 };
            float x = 0f;
            float y = 0f;
            // The button takes 30% of the screen width and 15% of its height; a 1920x1080 screen
            // gives a 576x162 button.
            float width = Screen.width * 0.01f * 30f;
            float height = Screen.height * 0.01f * 15f;
            if (!Data_Manager.isSceneLoading && GUI.Button(new Rect(x, y, width, height), "Back To Editor", guiStyle)) {
                SceneManager.LoadScene("MapEditor");
                }
            }
        }

    void OnDestroy(){
        LeanTween.cancelAll();
        ObjectPooler.AllDelayDespawn();
        ObjectPooler.Get(OBJECTPOOL.CHARACTER).DespawnAll();
        }
    }
