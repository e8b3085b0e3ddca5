/*
 * Pushes the bullet forward with one impulse at Start and destroys it after Lifetime seconds. On
 * any collision it spawns a one-second effect, damages an EnemyFireGrounded1 if one is present,
 * and destroys itself.
 */
using UnityEngine;

public class MoverBullet : MonoBehaviour {
    public int Lifetime;
    public GameObject collisionEffect;
    public float Speed = 50f;
	public float damage = 0.5f;

	void Start () {
		Destroy(gameObject, Lifetime);
        GetComponent<Rigidbody>().AddForce(transform.forward * Speed, ForceMode.Impulse);
}

	private void OnCollisionEnter(Collision other)
	{
		if (collisionEffect) {
			GameObject effect = Instantiate (collisionEffect, transform.position, transform.rotation);
			Destroy (effect, 1);
		}
		EnemyFireGrounded1 enemy = other.gameObject.GetComponent<EnemyFireGrounded1> ();
		if (enemy) {
			enemy.ReduceEnemy (damage);
		}
		Destroy (gameObject);
	}
}
