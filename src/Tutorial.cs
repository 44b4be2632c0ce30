/*
 * Plays a tutorial animation the first time level 1 or level 2 loads and records that in
 * PlayerPrefs. It then waits for a relevant input and removes the tutorial object.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {

    Animator anim;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        // The key is written before the tutorial plays, so the tutorial is not shown again even if
        // the level reloads before any input.
        if (!PlayerPrefs.HasKey("Tut1") && Application.loadedLevel == 1)
        {
            PlayerPrefs.SetInt("Tut1", 1);
            BeginTut("Tut1K");
        } else if (!PlayerPrefs.HasKey("Tut2") && Application.loadedLevel == 2)
        {
            PlayerPrefs.SetInt("Tut2", 1);
            BeginTut("Tut2K");
        }
	}

    void BeginTut(string Trigger)
    {
        anim.SetTrigger(Trigger);
        StartCoroutine(CheckInput());
    }
    
    IEnumerator CheckInput()
    {
        while (true)
        {
            // Once Tut2 exists, a touch or a zoom button ends the tutorial. Before that, a touch
            // or a movement button does.
            if (PlayerPrefs.HasKey("Tut2"))
            {
                if (Input.touchCount > 0 || Input.GetButtonDown("ZoomIn") || Input.GetButtonDown("ZoomOut"))
                {
                    Destroy(gameObject);
                    break;
                }
            } else
            {

                if (Input.touchCount > 0 || Input.GetButtonDown("Vertical") || Input.GetButtonDown("Horizontal"))
                {
                    Destroy(gameObject);
                    break;
                }
            }
            yield return null;
        }
        
    }
}
