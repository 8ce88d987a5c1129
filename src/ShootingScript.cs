/*
 * Binds the shoot and switch input actions, cycles among three weapons and fires a timed burst per
 * shot. Shoot plays the weapon's sound, starts ShootMultiple to spawn the burst, clears canShoot
 * and starts a two second reload. PlayerController.Respawn locks shooting and then unlocks it
 * later; while the lock holds, the reload leaves canShoot false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class ShootingScript : MonoBehaviour
{
    private PlayerInput _playerInput;

    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private Transform firePoint;
    
    /// <summary>
    /// This index selects from Weapons, sounds and the three Bullet tables, so each array needs
    /// three entries.
    /// </summary>
    private int currentWeapon; // 0 - fireball, 1 - waterball, 2 - iceball

    [SerializeField] private GameObject[] Weapons;

    private bool canShoot = true;
    private bool locked;

    private int bulletCount;
    private AudioSource _audioSource;
    [SerializeField] private AudioClip[] sounds; // 0 - single, 1 - shotgun, 2 - scatterbomb

    void Start()
    {
        _playerInput = GetComponent<PlayerInput>();
        _playerInput.actions["OnShoot"].performed += OnShoot;
        _playerInput.actions["Switch"].performed += Switch;
        
        _audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Unsubscribes the handlers added in Start, so the actions stop calling into a destroyed
    /// component.
    /// </summary>
    private void OnDestroy()
    {
        _playerInput.actions["OnShoot"].performed -= OnShoot;
        _playerInput.actions["Switch"].performed -= Switch;
    }

    private void OnShoot(InputAction.CallbackContext context)
    {
        Shoot();
    }

    private void Switch(InputAction.CallbackContext context)
    {
        SwitchWeapons();
    }

    private void SwitchWeapons()
    {
        currentWeapon = (currentWeapon + 1) % 3;
    }


    private void Shoot()
    {
        if (canShoot)
        {
            _audioSource.PlayOneShot(sounds[currentWeapon]);
            // The sound plays and the cooldown starts even when the burst is skipped.
            if (bulletPrefab != null && firePoint != null)
            {
                StartCoroutine(ShootMultiple());
            }

            canShoot = false;
            // Two second cooldown after every shot; a LockShooting during it outlasts it.
            StartCoroutine(ReloadMag(2));
        }
    }

    IEnumerator ReloadMag(int timeToLock)
    {
        yield return new WaitForSeconds(timeToLock);
        canShoot = !locked;
    }

    IEnumerator ShootMultiple()
    {
        // The loop reads currentWeapon on every pass, so switching weapons mid-burst changes the
        // prefab, speed, spread and total for the remaining bullets.
        while (bulletCount < BulletCount())
        {
            yield return new WaitForSeconds(0.01f);

            Rigidbody2D rb = Instantiate(Weapons[currentWeapon], firePoint.position, Quaternion.identity)
                        .GetComponent<Rigidbody2D>();

            if (rb != null)
            {
                // For the fireball, a roll of 0.9 gives (0.9 - 0.5) / 2 × 2 = 0.4, so its offsets
                // span -0.5 to 0.5.
                float bulletSpread = UnityEngine.Random.value - 0.5f;
                bulletSpread /= 2;
                bulletSpread *= BulletSpread();
                // The same offset shifts x and y, so bullets scatter along a diagonal; dir is not
                // normalized, so speed grows with the distance from this object to firePoint.
                Vector3 dir = new Vector3(firePoint.position.x - bulletSpread, firePoint.position.y - bulletSpread);
                dir -= transform.position;
                rb.velocity = dir * BulletSpeed();
            }

            bulletCount++;
        }

        bulletCount = 0;
    }

    float BulletSpeed()
    {
        if (currentWeapon == 0)
            return 6f;
        if (currentWeapon == 1)
            return 5f;
        return 8f;
    }

    float BulletCount()
    {
        if (currentWeapon == 0)
            return 50f;
        if (currentWeapon == 1)
            return 70f;
        return 100f;
    }

    float BulletSpread()
    {
        if (currentWeapon == 0)
            return 2f;
        if (currentWeapon == 1)
            return 1f;
        return 0.5f;
    }

    public void LockShooting()
    {
        this.canShoot = false;
        this.locked = true;
    }

    public void UnlockShooting()
    {
        this.canShoot = true;
        this.locked = false;
    }
}
