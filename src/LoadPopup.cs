/*
 * Lists map files as buttons in a scrolling list. Choosing one loads it through MapEditor.Load and
 * hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;

public class LoadPopup : MonoBehaviour 
{
    public GameObject itemPrefab;
    public RectTransform root;
    public MapEditor mapEditor;
    public Button closeBtn;

	// Use this for initialization
	void Start () 
	{
        closeBtn.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
        }
    );
	}

    public void Open(FileInfo[] Files)
    {
        // Old rows are destroyed first. Destroy takes effect at the end of the frame, so indexing
        // the children by the saved count still works.
        int rootCnt = root.childCount;
        for(int i=0; i<rootCnt; i++)
        {
            Destroy(root.GetChild(i).gameObject);
        }

		int fileCnt = Files.Length;

        for (int i = 0; i < fileCnt; i++){
            GameObject go = Instantiate(itemPrefab);
			go.GetComponent<RectTransform>().SetParent( root );
            go.GetComponent<RectTransform>().localScale = Vector3.one;

            // Rows are stacked 105 units apart, going down from the top.
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -105 * i);

            go.SetActive(true);

			// A fresh local is made on each pass, so each button's listener loads its own file
			// rather than the last one.
			FileInfo fileinfo = Files [i];

            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                mapEditor.Load(fileinfo.FullName);
                this.Close();
            });

            go.GetComponentInChildren<Text>().text = fileinfo.Name;
        }

        // The content is at least 1048 tall; 12 files give 105 x 12 = 1260.
        root.sizeDelta = new Vector2(748f, Mathf.Max(105f * fileCnt, 1048));

        // Scrolls the list back to the top.
        root.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
