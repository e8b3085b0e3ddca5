/*
 * On trigger contact, deals meleeAttackDamageAmt to a Flesh-tagged enemy or to a civilian on layer
 * 19 and plays the kick sound; the tag test wins.
 */
using UnityEngine;

public class MeleeCombat : MonoBehaviour {
	public float meleeAttackDamageAmt;
	public AudioClip kickHit_SFX;

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Flesh") 
		{
			other.gameObject.GetComponent<EnemyFireGroundedRobot> ().ReduceEnemyHealth (meleeAttackDamageAmt);
			GetComponent<AudioSource> ().PlayOneShot (kickHit_SFX);

		}
		else if(other.gameObject.layer == 19)
		{
			other.gameObject.GetComponent<CiviliansAI> ().GetDamage (meleeAttackDamageAmt);
			GetComponent<AudioSource> ().PlayOneShot (kickHit_SFX);
		}
	}
}
