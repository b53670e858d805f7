/*
 * Tracks the player's ammo, health, kills, gold and four flask stacks. Purchase and pickup methods
 * change these numbers and then call SetTexts to redraw the labels. Each shop method checks Gold
 * against the price first, so a purchase it cannot afford changes nothing. Every frame, Update
 * shows or hides the flask buttons based on the stack counts and on the ActiveFlask flags of the
 * UI component on the object tagged "UI".
 */
using UnityEngine;
using UnityEngine.UI;

public class HpAmmo : MonoBehaviour
{

    public float Ammo = 30;

    public float MaxHp = 10;
    public Text ammoText;
    public Text lifeText;
    public Text killsText;
    public Text goldText;

    public float Kills;

    public float Gold = 550;
    public float GoldMulti = 1;
    [HideInInspector]
    public float CurrentHp;
    public float[] flasksQuant;
    public float[] flasksPrice;
    public Text[] flaskQuantText;
    public GameObject[] FlasksBtn;

    // Start is called before the first frame update
    void Start()
    {
        CurrentHp = MaxHp;
        SetTexts();
    }

    // Update is called once per frame
    void Update()
    {
        // Expects at least four entries in flasksQuant and FlasksBtn. A nonzero count shows its
        // button. At zero, button 0 is hidden, while buttons 1 to 3 are hidden only if
        // ActiveFlask[i-1] is false; otherwise they keep their current state.
        for(int i=0; i<4; i++)
        {
            
            if (flasksQuant[i] == 0)
            {
                if (i == 0)
                {
                    FlasksBtn[i].SetActive(false);
                }
                else
                {
                    if (!GameObject.FindGameObjectWithTag("UI").GetComponent<UI>().ActiveFlask[i-1])
                    {
                        FlasksBtn[i].SetActive(false);
                    }
                }
            }
            else
            {
                FlasksBtn[i].SetActive(true);
                
            }
           


        }
    }

    public void UseAmmo(float ammo)
    {
        Ammo = Ammo + ammo;
        SetTexts();
    }
    public void TakeDamage(float Damage)
    {
        // Adds the argument and caps the result at MaxHp, so a positive value heals: 9 plus 2 with
        // MaxHp 10 gives 10.
        CurrentHp = CurrentHp + Damage;
        if (CurrentHp > MaxHp)
        {
            CurrentHp = MaxHp;
        }
        SetTexts();
    }
    public void SetTexts()
    {
        ammoText.text = string.Format("ﺮﯿﺗ : {0}", Ammo);
        lifeText.text = string.Format("ﻥﺎﺟ : {0}/{1}", CurrentHp, MaxHp);
        killsText.text = string.Format("ﺯﺎﯿﺘﻣﺍ : {0}", Kills);
        goldText.text = string.Format("ﻝﻮﭘ : {0}$", Gold);

        flaskQuantText[0].text = string.Format("{0}x", flasksQuant[0]);
        flaskQuantText[1].text = string.Format("{0}x", flasksQuant[1]);
        flaskQuantText[2].text = string.Format("{0}x", flasksQuant[2]);
        flaskQuantText[3].text = string.Format("{0}x", flasksQuant[3]);

    }
    public void BuyAmmo(float price)
    {
        if (Gold >= price)
        {
            Ammo = Ammo + 10;
            Gold = Gold - price;
            
            SetTexts();
        }

    }
    public void BuyHp(float price)
    {
        if (Gold >= price && CurrentHp < MaxHp)
        {
            // Example with MaxHp 10 and price 100: from 9 health the gain overshoots, so health
            // caps at 10 and costs 50 gold; from 8 it lands exactly on 10 and costs the full 100.
            CurrentHp = CurrentHp + 2;
            if (CurrentHp > MaxHp)
            {
                Gold = Gold - price/2;
                CurrentHp = MaxHp;

            }
            else
            {
                Gold = Gold - price;
            }
            
            SetTexts();
        }
    }
    public void BuyMaxHp(float price)
    {
        if (Gold >= price )
        {
            MaxHp = MaxHp + 2;
            Gold = Gold - price;
            
            SetTexts();
        }
    }
    public void GiveGold(float amount)
    {
        // Scaled by GoldMulti, so 10 at a multiplier of 2 adds 20. SetTexts is not called here, so
        // the gold label changes on the next redraw.
        Gold = Gold + (amount * GoldMulti);
        
    }

    public void FlaskLife(float amount)
    {
        CurrentHp = CurrentHp + (amount);
        if (CurrentHp > MaxHp)
        {
            CurrentHp = MaxHp;
        }
        SetTexts();
    }

    public void BuyGun1(float amount)
    {
        if (Gold >= amount)
        {
            GetComponent<Gun>().BuiedGuns[1] = true;
            Gold -= amount;
            SetTexts();
        }
    }
    public void BuyGun2(float amount)
    {
        if (Gold >= amount)
        {
            GetComponent<Gun>().BuiedGuns[2] = true;
            Gold -= amount;
            SetTexts();
        }
    }

    public void BuyFlask(int num)
    {
        if(Gold >= flasksPrice[num])
        {
            flasksQuant[num]++;
            Gold = Gold - flasksPrice[num];
            SetTexts();
        }
    }
    public void UseFlask(int num)
    {
        // There is no bound check here; CheckFlaskQuant reports whether the stack is above zero.
        flasksQuant[num]--;
        SetTexts();
    }
    public bool CheckFlaskQuant(int flask)
    {
        if (flasksQuant[flask] > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
