using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Door that opens and closes its animation when the player walks in or out, but only once haveKey
/// has been set; PlayerControls sets it on every "Door" when the key is taken.
/// </summary>
public class KeyDoor : MonoBehaviour
{   
    public bool haveKey;
    private Animator _anim;
    private Text _info;
    
    /* Variables for sounds:
     * _sound = array with sources for play
     * _timeSamples = memorize sample where sounds was finished.
     */
    private AudioSource[] _sound;
    private int _timeSamples;

    private void Start()
    {
        _anim = GetComponent<Animator>();
        _anim.SetBool("close", true);
        _sound = GetComponentsInChildren<AudioSource>();
        _info = GameObject.Find("InfoText").GetComponent<Text>();
        // The first source's starting sample is kept so forward playback always restarts from the
        // same point.
        _timeSamples = _sound[0].timeSamples;
    }

    private void Update()
    {
    }

    /* I play at the source the audio at the time of sampling defined, or if the pitch has a minus sign then the sound is reversed.*/
    private void PlaySound(AudioSource audio, float pitch)
    {
        audio.pitch = pitch;
        // Negative pitch plays backwards, so playback starts at the last sample to run the whole
        // clip in reverse.
        if (pitch < 0f) { audio.timeSamples = audio.clip.samples - 1; }
        else { audio.timeSamples = _timeSamples; }
        audio.Play();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && haveKey)
        {
            PlaySound(_sound[0], 2.5f);
            PlaySound(_sound[1], 2.5f);

            // The "close" bool picks the direction and the trigger fires the transition; both are
            // set each time.
            _anim.SetBool("close", false);
            _anim.SetTrigger("trigger");
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && !haveKey)
        {
            other.GetComponent<PlayerControls>().StartText("Find the key");
        }
        // This runs for any collider in the trigger, not only the player.
        _info.enabled = true;   
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" && haveKey)
        {
            // The opening sounds are reversed at the same speed to give the closing sound.
            PlaySound(_sound[0], -2.5f);
            PlaySound(_sound[1], -2.5f);

            _anim.SetBool("close", true);
            _anim.SetTrigger("trigger");
        }
        else if (other.tag == "Player" && !haveKey)
        {
            other.GetComponent<PlayerControls>().EndText();
        }
        _info.enabled = false;
    }
}
