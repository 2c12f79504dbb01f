using UnityEngine;

public class PauseGame : MonoBehaviour
{
    private GameObject _pause;
    private PlayerControls _ctrl;

    private void Start()
    {
        // Find only returns active objects, so the panel must be active in the scene until it is
        // hidden here.
        _pause = GameObject.Find("Pause");
        _ctrl = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControls>();
        _pause.SetActive(false);
    }

    private void Update()
    {
        // I activate or deactivate the panel with the pause menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The panel state is flipped first, and the three lines below read the new state.
            _pause.SetActive(!_pause.activeInHierarchy);

            /* I block the player control during the pause and I set the time scale depending on the activity of the pause. 
             * I handle the visibility of the mouse.
             */
            _ctrl.enabled = !_pause.activeInHierarchy;
            // A time scale of zero also stops FixedUpdate, so the player cannot drift while
            // paused.
            Time.timeScale = !_pause.activeInHierarchy ? 1f: 0f;
            Cursor.visible = _pause.activeInHierarchy;
        }
    }


    /* Resume game */
    public void Resume()
    {
        _pause.SetActive(false);

        _ctrl.enabled = true;
        Time.timeScale = 1f;
        Cursor.visible = false;
    }

    /* End game */
    public void Quit()
    {
        Application.Quit();
    }
}
