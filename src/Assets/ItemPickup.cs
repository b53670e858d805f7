/*
 * When the player enters this trigger, reads the string on the pickup's Type component. "Ammo"
 * gives 5 ammo and "Hp" adds 2 health through TakeDamage. The pickup is then destroyed, and any
 * other type is destroyed with no effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemPickup : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
       
          if (other.tag == "Player")
        {
        // ////////////// Ammo
            if (gameObject.GetComponent<Type>().type == "Ammo")
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().UseAmmo(5);
               
            }
          //////////////  HP
            else if (gameObject.GetComponent<Type>().type == "Hp")
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<HpAmmo>().TakeDamage(2);
            }
            Destroy(gameObject);
         
        }
    }

}
