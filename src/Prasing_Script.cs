/*
 * Plays this object's sound only while SFX are enabled, then destroys the object 1.5 seconds after
 * Start.
 */
using UnityEngine;

public class Prasing_Script : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		if(!Data_Manager.Instance.isSFXOn)
			GetComponent<AudioSource> ().enabled = false;
		Invoke ("Des", 1.5f);
	}

	/// <summary>
	/// Called by name through Invoke in Start.
	/// </summary>
	void Des()
	{
		Destroy (this.gameObject);
	}

    void OnEnable()
    {}
}
