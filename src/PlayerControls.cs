using UnityEngine;
using UnityEngine.UI;


/* Controls (3D Version)
 * Keyboard -> WASD -> Move
 *             Shift -> Run
 *             E -> Grab product and put product
 * Mouse -> Moving -> Watch around
 * Ray 2m
 * Select rotation product
 * Open doors locked
 */

public class PlayerControls : MonoBehaviour
{
    public float distInteract = 2f;
    public float XSensitivity = 2f;
    public float YSensitivity = 2f;
    public float MinimumX = -90F;
    public float MaximumX = 90F;
    public float smoothTime = 5f;
    public bool isWalking = true;
    public float speedMove = 4f;

    // Script HoloStore
    private Holostore _holoStoreScript; 

    private Camera _cam;

    // Variables for rotation
    private Quaternion _characterRot;
    private Quaternion _camRot;
    public bool smooth;

    // Variables for components and center of cam
    private Rigidbody _rb;
    private CapsuleCollider _caps;
    private Vector3 _centerCam;

    // Variable for raycast
    private RaycastHit _hitInfo;

    // Array for object with tag "Door"
    private GameObject[] _doors;

    // Variable with a point of value for changing speed moving.
    [SerializeField] private float _currentSpeedMove;

    // Text for info in action 
    private Text _info;

    // Sounds: selecting and validate sales.
    public AudioSource selection, validation;

    private void Start()
    {
        _characterRot = transform.localRotation;

        /* I create a variable that contains the component of the camera.
         * I save the rotation of the camera and obtain the component of the rigidbody.
         */
        _cam = GetComponentInChildren<Camera>();
        _camRot = _cam.transform.localRotation;
        _rb = GetComponent<Rigidbody>();

        // This line hides the mouse cursor. 
        Cursor.visible = false;

        // Center of cam
        _centerCam = new Vector3(Screen.width/2, Screen.height/2, 0);

        // Array with objects with tag "Door"
        _doors = GameObject.FindGameObjectsWithTag("Door");

        // Information text
        _info = GameObject.Find("InfoText").GetComponent<Text>();
        _info.text = string.Empty;

        // Script Holostore
        _holoStoreScript = GameObject.Find("HoloStore").GetComponent<Holostore>();
    }

    // Method that setting min and max value for rotation's variables.
    private Quaternion ClampRotationAroundXAxis(Quaternion q)
    {
        // Dividing by w keeps the rotation's direction and sets w to 1, so x becomes tan(half the
        // pitch angle).
        q.x /= q.w;
        q.y /= q.w;
        q.z /= q.w;
        q.w = 1.0f;

        // Example: x = 0.414 gives atan 22.5°, doubled to a 45° pitch, which is then clamped
        // between MinimumX and MaximumX.
        float angleX = 2.0f * Mathf.Rad2Deg * Mathf.Atan(q.x);
        angleX = Mathf.Clamp(angleX, MinimumX, MaximumX);
        q.x = Mathf.Tan(0.5f * Mathf.Deg2Rad * angleX);
        return q;
    }
    
    /* This method gets the component transform of parent body and head,
     * and also gets the value of the new rotation based on the mouse movement.
     *  Here the smoothing value is checked so that movement is more fluid.
     */
    private void RotationHead(Transform character, Transform camera)
    {
        float yRot = Input.GetAxis("Mouse X") * XSensitivity;
        float xRot = Input.GetAxis("Mouse Y") * YSensitivity;

        // Yaw turns the body and pitch turns only the camera, so the body never tilts.
        _characterRot *= Quaternion.Euler(0, yRot, 0);
        _camRot *= Quaternion.Euler(-xRot, 0, 0);

        _camRot = ClampRotationAroundXAxis(_camRot);

        if (smooth)
        {
            // smoothTime * deltaTime is the share of the remaining angle covered this frame, e.g.
            // 5 * 0.02 = 0.1.
            character.localRotation = Quaternion.Slerp(character.localRotation, _characterRot, smoothTime * Time.deltaTime);
            camera.localRotation = Quaternion.Slerp(camera.localRotation, _camRot, smoothTime * Time.deltaTime);
        }
        else
        {
            character.localRotation = _characterRot;
            camera.localRotation = _camRot;
        }
    }

    /* I obtain the values of the axes (WASD/arrows). 
     * If there is no input I return zero.
     * Otherwise I check if I'm walking or running and change the speed accordingly. 
     */ 
    private Vector2 GetAxisInput()
    {
        Vector2 move = new Vector2 { x = Input.GetAxis("Horizontal"), y = Input.GetAxis("Vertical") };

        // With no input the speed is left unchanged, so Move adds zero force.
        if (move == Vector2.zero) { return Vector2.zero; }

        isWalking = !Input.GetKey(KeyCode.LeftShift);

        // Shift gives full speedMove; walking is half, e.g. 4 becomes 2.
        _currentSpeedMove = !isWalking ? speedMove : speedMove / 2;
        
        return move;
    }

    private void Move(Vector2 input)
    {
        // Vector3 forward = (x = axis horizontal(A/D)) right + (Y = axis Vertical(W/S)) forward
        Vector3 move = transform.GetChild(0).right * input.x + transform.GetChild(0).forward * input.y;

        // Setting Vector with factor of speed.
        move.x *= _currentSpeedMove;
        move.y *= _currentSpeedMove;
        move.z *= _currentSpeedMove;

        // IF current velocity of rigidbody is small than value of current speed move then i move player.
        if (_rb.velocity.sqrMagnitude < (_currentSpeedMove * _currentSpeedMove))
        {
            // Movement based on rigidbody muss be with force impulse for moving smooth.
            _rb.AddForce(move, ForceMode.Impulse);
        }
    }

    /* Method that checks if you hit on the key, then I start message for press E to get the key.
     * Then I to change the variable 'haveKey' instance all doors with tag 'Door'
     * Then I destroy the object key.
     */
    private void GetKey()
    {
        if (_hitInfo.collider.CompareTag("Key"))
        {
            StartText("Press E to get the key");

            // GetKey is true every frame E is held, so this can run more than once before the key
            // is destroyed.
            if (Input.GetKey(KeyCode.E))
            {
                // Sound selection.
                selection.Play();

                // Traverse objects and I changing variable haveKey to true.
                foreach (GameObject door in _doors)
                {
                    door.GetComponent<KeyDoor>().haveKey = true;
                }

                // Destroy component.
                Destroy(_hitInfo.collider.gameObject);
            }
        }
    }

    // This method is proper to handling select to buy the product.
    private void SelectStore()
    {
        // If press E over the part of Holostore with tag 'Select'
        if (Input.GetKeyDown(KeyCode.E) && _hitInfo.collider.CompareTag("Select"))
        {
            // Check if item selected is not Buy
            if (_hitInfo.transform.name != "Buy")
            {
                // Sound selection.
                selection.Play();

                // Activate the pedestal of the selected item.
                _holoStoreScript.SetActivePedestral(_hitInfo.transform.name);
            }
            else
            {
                // Sound validation.
                validation.Play();

                // Buy the selected product.
                _holoStoreScript.Buy();
            }
        }
    }

    private void SelectObj()
    {
        if (Input.GetKeyDown(KeyCode.E) && _hitInfo.collider.CompareTag("Product"))
        {

            // Products need a Rigidbody, otherwise rb is null here.
            Rigidbody rb = _hitInfo.transform.GetComponent<Rigidbody>(); // Obtain the component rigidbody.

            // Add to child the player and establish isKinematic to activate and freezeRotation to false to handling movement.
            _hitInfo.transform.SetParent(transform.GetChild(0));
            rb.isKinematic = true;
            rb.freezeRotation = false;
        }
        else if (Input.GetKeyUp(KeyCode.E) && _hitInfo.collider.CompareTag("Product"))
        {
            Rigidbody rb = _hitInfo.transform.GetComponent<Rigidbody>(); // Obtain the component rigidbody.

            // Desactive isKinematic and setting freezeRotation to false for handling the movement of rotatation product.
            rb.isKinematic = false;
            rb.freezeRotation = false;

            // Obtain the child object and with the function DetachChildren, then i detach all child of user (parent).
            transform.GetChild(0).DetachChildren();
        }
    }

    private void Update()
    {
        // Child 0 must be the camera transform for rotation, movement and carrying.
        RotationHead(transform, transform.GetChild(0));

        // From the camera, I convert the center position and I create a raycast with the distance.
        Ray ray = _cam.ScreenPointToRay(_centerCam);
        if (Physics.Raycast(ray, out _hitInfo, distInteract))
        {
            // All three handlers run on the same hit; each checks its own tag.
            GetKey();
            SelectStore();
            SelectObj();
        }
        else if (_info.enabled)
        {
            EndText();
        }
    }

    // Start text and set new text for display.
    public void StartText(string text)
    {
        _info.enabled = true;
        _info.text = text;
    }

    // Set empty message text and false enabled that.
    public void EndText()
    {
        _info.text = string.Empty;
        _info.enabled = false;
    }

    /* Moving using Physics in fixedUpdate because the physics is update and handling movement here in the best way.
     * In local variable save value of method GetAxisInput().
     * With local variable apply method of movement.
     */ 
    private void FixedUpdate()
    {
        Vector2 input = GetAxisInput();
        Move(input);
    }
}
