/*
 * Makes a Toggle pick a map mission type: switching it on stores mapType in
 * MapEditor.curMapMissionType and, if hideChild is set, shows childObjs; switching it off only
 * hides them.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockProperties : MonoBehaviour 
{
	public MapMissionType mapType;

    private Toggle toggle;
    public GameObject[] childObjs;
    public bool hideChild = true;

	void Awake () 
	{
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener((isOn) => {
            if(isOn)
            {
                MapEditor.curMapMissionType = mapType;
                if (hideChild){
                    foreach (var go in childObjs)
                        go.SetActive(true);
                }
            }
            else
            {
                if (hideChild){
                    foreach (var go in childObjs)
                        go.SetActive(false);
                }
            }
        });
	}
}
