/*
 * Fires bullets while the static isFire flag is set. Each shot spawns a bullet under BulletsParent
 * at InstantiatePoint, shows the muzzle flash and plays a sound, and a coroutine hides the flash
 * later. The static flags are shared by every Gun, and each instance clears both in Start.
 */
using System.Collections;
using UnityEngine;

public class Gun : MonoBehaviour
{
    public GameObject bullet;
    public GameObject BulletsParent;
    public GameObject muzzzleFlash;
    public Transform InstantiatePoint;
    public GameObject GatlingGunRoller;
    public AudioClip bulletShootSound;
    GameObject spawnedBullet;
    float nextFireTime = 0;

    public static bool isFire;
    public static bool isFireHelicopter;

    public float fireGunRate = 10f;


    void Start()
    {
        isFire = false;
        isFireHelicopter = false;
    }

    void Update()
    {
        if (isFire)
        {
            if (Time.time > nextFireTime)
            {
                // fireGunRate is shots per second: the default 10 gives a shot every 0.1 seconds.
                nextFireTime = Time.time + 1f / fireGunRate;
                Shoot();               
            }
        }
    }
    public void Shoot()
    {
        spawnedBullet = Instantiate(bullet, InstantiatePoint.position, InstantiatePoint.rotation);
        spawnedBullet.transform.SetParent(BulletsParent.transform);
        muzzzleFlash.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(bulletShootSound);
        // Each shot starts its own coroutine. At the default rate, several coroutines overlap, and
        // the earliest one hides the flash 0.5 seconds after its shot even while firing continues.
        StartCoroutine(GameObjFalse(muzzzleFlash, 0.5f));
    }

    IEnumerator GameObjFalse(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        obj.SetActive(false);
    }
}
