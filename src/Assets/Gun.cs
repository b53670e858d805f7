/*
 * Handles the player's three weapons from Update: gun 0 strikes with a short raycast, and guns 1
 * and 2 spawn physics bullets that spend ammo from the player's HpAmmo. Each mode checks the fire
 * button, a pause through Time.timeScale, the shared nextFire cooldown and the UI's InBase flag
 * before acting. The Q key cycles gun among the weapons marked in BuiedGuns and shows only the
 * matching model.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
	public bool[] GunType = new bool[3];
	public bool[] BuiedGuns = new bool[3];
	public float bulletSpeed;
	public GameObject Camera;
	public GameObject BulletEffect;
	public GameObject GunObj0;
	public GameObject GunObj1;
	public GameObject GunObj2;
	public GameObject bullet;
	public GameObject Aim;
	public GameObject ParticleBlood;
	public Transform GunPoint;

	private float nextFire;
	/// <summary>
	/// Index of the held weapon, from 0 to 2; only the Q handler changes it.
	/// </summary>
	private int gun=0;
	void Start()
	{

		GunType[0] = true;
		Aim.SetActive(true);
		GunObj1.SetActive(true);
		GunObj1.SetActive(false);
		GunObj2.SetActive(false);
	}

	void Update()
	{
		
		if (gun == 0)
		{
			// The crosshair shows only for gun 0 and only outside the base; guns 1 and 2 always
			// hide it.
			if (!GameObject.FindGameObjectWithTag("UI").GetComponent<UI>().InBase)
			{
				Aim.SetActive(true);

			}
			else
			{
				Aim.SetActive(false);
			}
			// nextFire is shared by all three modes, so switching weapons does not reset the
			// cooldown.
			if (Input.GetButton("Fire1") && Time.timeScale > 0 && nextFire <= Time.time && !GameObject.FindGameObjectWithTag("UI").GetComponent<UI>().InBase)
			{
				nextFire = Time.time + 0.5f;
				GunObj0.GetComponent<Animator>().SetBool("isShooting", true);
                RaycastHit theHit;

				// Reach is 5 units from the camera; hits on objects not tagged Boss or Enemy do
				// nothing, and a tagged target needs a HitManager.
				if (Physics.Raycast(Camera.transform.position, Camera.transform.forward, out theHit, 5f)) {
					if(theHit.transform.tag == "Boss" || theHit.transform.tag == "Enemy") {
                        theHit.transform.GetComponent<HitManager>().TakeDamage(10f);
                        Instantiate(ParticleBlood, theHit.point, Quaternion.identity);
                    }
				}

            }
			else if (Input.GetButtonUp("Fire1"))
			{
				// The animation stops only when the button is released; holding it through the
				// cooldown keeps isShooting true.
				GunObj0.GetComponent<Animator>().SetBool("isShooting", false);

			}
			
		}
		else if (gun == 1)
		{
			Aim.SetActive(false);
			// Firing also needs Ammo above zero, and each shot then calls UseAmmo with -1.
			if (Input.GetButton("Fire1") && GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().Ammo > 0 && Time.timeScale > 0 && nextFire <= Time.time &&  !GameObject.FindGameObjectWithTag("UI").GetComponent<UI>().InBase)
			{
				nextFire = Time.time + 0.5f;
				GunObj1.GetComponent<Animator>().SetBool("isShooting", true);
				GameObject bulletObj = Instantiate(bullet, GunPoint.position, GunPoint.rotation);
				GameObject effect = Instantiate(BulletEffect, GunPoint.position, GunPoint.rotation);
				// Force goes along the bullet's own forward, taken from GunPoint's rotation, and
				// is scaled by bulletSpeed.
				bulletObj.GetComponent<Rigidbody>().AddForce(bulletObj.transform.forward * bulletSpeed);
				// The muzzle effect is handed the bullet's transform through ChangePos.
				effect.GetComponent<ParticleBullet>().ChangePos(bulletObj.transform);


				GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().UseAmmo(-1f);

            }
			else if (Input.GetButtonUp("Fire1") || GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().Ammo <= 0)
			{
				GunObj1.GetComponent<Animator>().SetBool("isShooting", false);
			}


		}
		else if (gun == 2)
		{
			Aim.SetActive(false);
			if (Input.GetButton("Fire1") && GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().Ammo > 0 && Time.timeScale > 0 && nextFire <= Time.time && !GameObject.FindGameObjectWithTag("UI").GetComponent<UI>().InBase)
			{
				// A cooldown of 0.1 s gives up to ten shots a second, against two for the other
				// guns.
				nextFire = Time.time + 0.1f;
				GunObj2.GetComponent<Animator>().SetBool("isShooting", true);
				GameObject bulletObj = Instantiate(bullet, GunPoint.position, GunPoint.rotation);
				GameObject effect = Instantiate(BulletEffect,GunPoint.position,GunPoint.rotation);
				// Each camera-forward component is shifted by up to 0.08 for spread; the vector is
				// not normalized, so the force size varies slightly with the offset.
				Vector3 direction = new Vector3(
					 Camera.transform.forward.x + Random.Range(-0.08f, 0.08f),
					 Camera.transform.forward.y + Random.Range(-0.08f, 0.08f),
					 Camera.transform.forward.z + Random.Range(-0.08f, 0.08f));
				bulletObj.GetComponent<Rigidbody>().AddForce(direction * bulletSpeed);
				effect.GetComponent<ParticleBullet>().ChangePos(bulletObj.transform);
				GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().UseAmmo(-1f);

			}
			else if (Input.GetButtonUp("Fire1") || GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().Ammo <= 0)
			{
				GunObj2.GetComponent<Animator>().SetBool("isShooting", false);
			}


		}

		if(Input.GetKeyDown(KeyCode.Q))
        {
			// With both guns bought, Q goes 0, 1, 2, 0; with only gun 2 it toggles between 0 and
			// 2; with only gun 1 it toggles between 0 and 1; with neither, gun stays 0.
			if (BuiedGuns[2] && BuiedGuns[1])
			{
				gun++;
				if (gun == 3)
				{
					gun = 0;
				}
			}
			else if(BuiedGuns[2] && !BuiedGuns[1])
            {
				if(gun == 0) { gun = 2; }
				else if(gun == 2)
                {
					gun = 0;
                }
            }
			else if (BuiedGuns[1])
			{
				gun++;
				if (gun == 2)
				{
					gun = 0;
				}
			}
			// Any value other than 0 or 1 shows gun 2's model.
			if(gun == 0)
            {
				GunObj0.SetActive(true);
				GunObj1.SetActive(false);
				GunObj2.SetActive(false);
			}
			else if(gun == 1)
            {
				GunObj0.SetActive(false);
				GunObj1.SetActive(true);
				GunObj2.SetActive(false);
			}
			else
            {
				GunObj0.SetActive(false);
				GunObj1.SetActive(false);
				GunObj2.SetActive(true);
			}
			


		}
	}

}
