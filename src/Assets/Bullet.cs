using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField]
    public GameObject BloodEffect;
    public float damage = 5f;
    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, 5f);
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    
    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.GetComponent<HitManager>() != null)
        {
            collision.transform.GetComponent<HitManager>().TakeDamage(damage);
            Instantiate(BloodEffect,transform.position, Quaternion.identity);
        }
      
        Destroy(gameObject);

    }
}
