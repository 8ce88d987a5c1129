using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;

/// <summary>
/// Movement, jumping, facing, fire respawn and ice slow for one player.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [SerializeField] private Transform spawn;
    private Rigidbody2D _rb;
    public float moveSpeed;
    private float halfedSpeed;
    private float normalSpeed;
    public float jumpForce;
    private Vector2 _moveDirection;
    private bool _isGrounded;
    private Renderer _renderer;
    private PlayerInput _playerInput;
    private bool playerHasFlag = false;
    private FireTransformScript _fireTransformScript;
    private Vector2 _lastAimDir;

    private SpriteRenderer _spriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        if (_rb == null)
        {
            _rb = GetComponent<Rigidbody2D>();
        }

        _playerInput = GetComponent<PlayerInput>();
        _playerInput.actions["Jump"].performed += OnJump;

        // Both speeds are taken from moveSpeed once at start; later edits to moveSpeed are
        // overwritten by the reset coroutines.
        halfedSpeed = moveSpeed / 2;
        normalSpeed = moveSpeed;
        _renderer = GetComponent<Renderer>();
        _fireTransformScript = GetComponentInChildren<FireTransformScript>();
        _lastAimDir = _fireTransformScript.GetAimDirection();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        _moveDirection = _playerInput.actions["Move"].ReadValue<Vector2>();
        
        CheckIfGrounded();
        ChangeSpriteDirection();
    }

    private void FixedUpdate()
    {
        // so we can have Jumps when still moving
        float temp = _rb.velocity.y;
        // Only x is driven by input; keeping y lets jumps and gravity work.
        _rb.velocity = new Vector2(_moveDirection.x * moveSpeed, temp);
    }

    /// <summary>
    /// Flips the sprite only when the aim's x sign crosses from one side to the other; aim with x
    /// exactly 0 is skipped, and the sprite starts facing right.
    /// </summary>
    private void ChangeSpriteDirection()
    {
        var dir = _fireTransformScript.GetAimDirection();
        if (dir.x == 0 || _lastAimDir.x < 0 && dir.x < 0)
        {
            // go left, or straight up or down
            return;
        }

        if (_lastAimDir.x >= 0 && dir.x < 0)
        {
            // we go left
            _spriteRenderer.flipX = !_spriteRenderer.flipX;
        }
        else
        {
            if (_lastAimDir.x < 0 && dir.x > 0)
            {
                // we go right
                _spriteRenderer.flipX = !_spriteRenderer.flipX;
            }
        }

        _lastAimDir = dir;
    }

    public void OnJump(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            // A kinematic body is locked and would rise with no gravity.
            if (_isGrounded && !_rb.isKinematic)
            {
                // Sets rather than adds vertical velocity, so jump height does not depend on
                // falling speed.
                _rb.velocity = new Vector2(_rb.velocity.x, jumpForce);
            }
        }
    }

    private bool CheckIfGrounded()
    {
        LayerMask layerMask = LayerMask.GetMask("Ground");

        // Ground check circle of radius 0.6 centred 0.7 below the pivot, on the Ground layer only.
        _isGrounded = Physics2D.OverlapCircle(
            new Vector3(transform.position.x, transform.position.y - 0.7f, transform.position.z), 0.6f, layerMask);
        return _isGrounded;
    }

    private void OnDestroy()
    {
        _playerInput.actions["Jump"].performed -= OnJump;
    }

    IEnumerator ResetPlayerMovement()
    {
        yield return new WaitForSeconds(2f);
        // A lock (speed 0) set meanwhile stays.
        if (moveSpeed != 0)
        {
            this.moveSpeed = normalSpeed;
        }
    }

    /// <summary>
    /// Undoes Respawn after two seconds: speed, shooting, collider and physics.
    /// </summary>
    IEnumerator ResetPlayerMovement(ShootingScript shootingScript)
    {
        yield return new WaitForSeconds(2f);
        this.moveSpeed = normalSpeed;
        shootingScript.UnlockShooting();
        this.gameObject.GetComponent<Collider2D>().enabled = true;
        this.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;

    }

    public void Respawn(ShootingScript shootingScript)
    {
        transform.position = spawn.position;
        moveSpeed = 0;
        // Collider off and kinematic body keep the player from being hit or pushed while locked.
        this.gameObject.GetComponent<Collider2D>().enabled = false;
        var rb = this.gameObject.GetComponent<Rigidbody2D>();
        rb.isKinematic = true;
        rb.velocity = Vector3.zero;
        shootingScript.LockShooting();

        StartCoroutine(ResetPlayerMovement(shootingScript));
    }

    // this event is triggered by bullet collider. i wanted to make it collider event
    // but processBullet(of when it triggered as col) didnt want to access SlowPlayer() function 
    public void SlowPlayer()
    {
        // Each ice hit starts a new two second timer; the first timer to finish restores full
        // speed unless the player is locked.
        moveSpeed = halfedSpeed;
        StartCoroutine(ResetPlayerMovement());
    }

    public void PlayerHasFlagSwitch(bool hasCaptured)
    {
        Debug.Log("hodas da player???" + hasCaptured);

        playerHasFlag = hasCaptured;
    }

    public bool PlayerHasFlag()
    {
        return playerHasFlag;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Layer 8 is a fire bubble trigger, launching the player up at speed 10.
        if (col.gameObject.layer == 8)
        {
            // make fire bubble launch
            _rb.velocity = new Vector2(_rb.velocity.x, 10);
        }
    }

    public void LockMovementAndShooting()
    {
        moveSpeed = 0;
        GetComponent<ShootingScript>().LockShooting();
    }

    public void RemoveFlagFromPlayer()
    {
        playerHasFlag = false;
    }
}
