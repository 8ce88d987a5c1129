/*
 * Keeps this object on a circle of radius aimRadius around its parent, in the aim direction, and
 * stores that direction for PlayerController through GetAimDirection. The gamepad scheme reads a
 * stick direction; any other scheme treats Aim as a screen position and turns it into a world
 * direction from the parent.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class FireTransformScript : MonoBehaviour
{
    [SerializeField] private float aimRadius = 3f;

    private float _mouseX;
    private float _mouseY;
    
    private PlayerInput _playerInput;
    private GameObject _root;
    private Camera _camera;

    private Vector2 _lastAimDir = Vector2.up; // default
    
    void Start()
    {
        _root = transform.parent.gameObject;
        _camera = Camera.main;
        _playerInput = _root.GetComponent<PlayerInput>();
    }

    void Update()
    {
        Vector2 aimDir;
        
        if (_playerInput.currentControlScheme == "Player Gamepad")
        {
            // controller
            aimDir = _playerInput.actions["Aim"].ReadValue<Vector2>();
            // A squared length of 0.1 is a deflection of about 0.32; weaker input and a released
            // stick keep the previous direction.
            if (aimDir.sqrMagnitude > 0.1f)
            {
                _lastAimDir = aimDir.normalized;
            }
        }
        else
        {
            // mousevector
            var mousePosition = _playerInput.actions["Aim"].ReadValue<Vector2>();
            
            aimDir = _camera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, _camera.transform.position.z - _root.transform.position.z)) - _root.transform.position;
            _lastAimDir = aimDir.normalized;
        }
        // cirkel
        var fireTransformPosition = new Vector3(_lastAimDir.x * aimRadius, _lastAimDir.y * aimRadius, 0);
        // This is a local position, so aiming straight up with radius 3 places it at (0, 3, 0)
        // relative to the parent.
        transform.localPosition = fireTransformPosition;
    }
    
    public Vector2 GetAimDirection()
    {
        return _lastAimDir;
    }
}
