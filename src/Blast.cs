using UnityEngine;

// A vehicle or prop that blows up once its health runs out. PlayerController adds it at run time
// to vehicles (layer 10), so it needs no setup.
public class Blast : MonoBehaviour
{
    public float health = 100f;
    bool blown;

    public void GetDamage(float damage, GameObject obj)
    {
        if (blown)
            return;
        health -= damage;
        if (health > 0f)
            return;
        blown = true;
        Debug.Log(obj.name + " blew up");
        if (obj.CompareTag("PoliceCar"))
            GameManager.instance.DestoryPoliceCarCount();
        obj.SetActive(false);
    }
}
