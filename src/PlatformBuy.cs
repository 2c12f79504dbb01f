using UnityEngine;

/// <summary>
/// Signals the holo store through Obstacle while a "Product" collider stands on the platform, and
/// lights the spotlight green.
/// </summary>
public class PlatformBuy : MonoBehaviour
{
    public Light spotlight;
    private Color _colorLight;

    // Script Holostore
    private Holostore _holoScript;

    private void Start()
    {
        // Memorize default color.
        _colorLight = spotlight.color;

        // Get script of object "HoloStore"
        _holoScript = GameObject.Find("HoloStore").GetComponent<Holostore>();
    }

    private void Update()
    {
    }

    private void OnTriggerStay(Collider other)
    {
        // If object is a product, then light spot changes to green color and variable obstacle true
        if (other.tag == "Product")
        {
            spotlight.color = Color.green;
            // Stay fires every physics step, so the flag is set again as long as a product
            // remains.
            _holoScript.Obstacle = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // If product leaves the platform then light spot return to default color and variable obstacle false.
        if (other.tag == "Product")
        {
            spotlight.color = _colorLight;
            // With two products on the platform, the first one to leave clears the flag even
            // though the other still stands there.
            _holoScript.Obstacle = false;
        }
    }
}
